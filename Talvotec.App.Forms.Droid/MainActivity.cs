using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms;
using AndroidX.Core.View;
using AndroidX.Core.Graphics;
using Microsoft.Identity.Client;
using Android.Graphics;

using View = Android.Views.View;

using Xamarin.Forms.Platform.Android;
using Talvotec.App.Forms.Helpers;

namespace Talvotec.App.Forms.Droid
{
    /// <summary>
    /// Handling screen size and orientation changes here keeps the activity, and the loaded Forms
    /// app, alive on rotation.
    /// </summary>
    [Activity(Label = "Talvotec", Icon = "@drawable/icon", Theme = "@style/MyTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity Instance;

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

			// Instance is set before base.OnCreate so helpers that reach it during setup already
			// find this activity.
			Instance = this;
            base.OnCreate(bundle);

            // Initialize threading helpers first (critical for background thread support)
            ThreadingHelper.InitializeFromUIThread();

            Xamarin.Essentials.Platform.Init(this, bundle);

            // Configure edge-to-edge display
            ConfigureWindowInsets();

            // Forms.Init must come before new App(), which builds Forms pages.
            Xamarin.Forms.Forms.Init(this, bundle);

			LoadApplication(new App());

            // Apply window insets after app is loaded
            ApplyWindowInsets();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);
            // MSAL needs the result of the interactive sign-in activity passed back here, or the
            // pending token request never completes.
            AuthenticationContinuationHelper.SetAuthenticationContinuationEventArgs(requestCode, resultCode, intent);
        }

        /// <summary>
        /// Configure window for edge-to-edge display with proper inset handling
        /// </summary>
        private void ConfigureWindowInsets()
        {
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.ClearFlags(WindowManagerFlags.TranslucentNavigation | WindowManagerFlags.TranslucentStatus);

            // Use custom color from TalvotecColors
            Window.SetStatusBarColor(TalvotecColors.Zwart.ToAndroid());

            // From API 30 SetDecorFitsSystemWindows(false) replaces the deprecated visibility
            // flags, so the older branch is skipped.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                // Android 11 and later
                Window.SetDecorFitsSystemWindows(false);
                return;
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // Android 5-10: Set system UI visibility flags
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(
                    SystemUiFlags.LayoutStable |
                    SystemUiFlags.LayoutHideNavigation |
                    SystemUiFlags.LayoutFullscreen
                );
            }
        }

        /// <summary>
        /// Apply window insets to the content view
        /// </summary>
        private void ApplyWindowInsets()
        {
            var content = FindViewById(Android.Resource.Id.Content);
            if (content != null)
            {
                // The listener goes on the content view after LoadApplication, so the padding
                // wraps the whole Forms page; it runs again whenever the insets change.
                ViewCompat.SetOnApplyWindowInsetsListener(content, new WindowInsetsListener());
                ViewCompat.RequestApplyInsets(content);
            }
        }
    }

    /// <summary>
    /// Window insets listener for edge-to-edge support.
    /// Applies status bar and navigation bar padding to prevent content overlap.
    /// </summary>
    public class WindowInsetsListener : Java.Lang.Object, AndroidX.Core.View.IOnApplyWindowInsetsListener
    {
        public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat insets)
        {
            // Handle system bar insets (status bar, cutouts, navigation bar)
            var systemBarsInsets = insets.GetInsets(
                WindowInsetsCompat.Type.SystemBars() | WindowInsetsCompat.Type.DisplayCutout()
            );

            // Apply padding
            v.SetPadding(0, systemBarsInsets.Top, 0, systemBarsInsets.Bottom);

            // Returning Consumed stops the insets from reaching child views, so the padding set
            // here is the only inset handling below the content view.
            return WindowInsetsCompat.Consumed;
        }
    }
}
