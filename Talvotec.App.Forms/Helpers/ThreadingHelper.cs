using System.Threading;

namespace Talvotec.App.Forms.Helpers
{
    public static class ThreadingHelper
    {
        /// <summary>
        /// The UI thread's context, for work that must return to it.
        /// </summary>
        public static SynchronizationContext UIContext { get; private set; }

        /// <summary>
        /// Called once on the UI thread, before any background work starts.
        /// </summary>
        public static void InitializeFromUIThread()
        {
            UIContext = SynchronizationContext.Current;
        }
    }
}
