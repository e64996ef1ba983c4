/*
 * A static holder of shared colors; only Zwart, set to Color.Black, is defined.
 */
using Xamarin.Forms;

namespace Talvotec.App.Forms.Helpers
{
    public static class TalvotecColors
    {
        public static readonly Color Zwart = Color.Black;
    }
}
