/*
 * Turns the display density into the name of a dpi bucket.
 */
[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.Services.DisplayServiceAndroid))]
namespace AlroNia.Droid.Services
{
    using Android.App;
    using Core.Services;

    public class DisplayServiceAndroid: IDisplayService
    {
        /// <summary>
        /// Names the screen's density bucket: 1 = mdpi, 1.5 = hdpi, 2 = xhdpi, 3 = xxhdpi, 4 = xxxhdpi.
        /// </summary>
        public string GetDpiScale()
        {
            // The first threshold the density reaches wins: 2.625 gives Android-xhdpi, and 0.75
            // falls through to Android-mdpi.
            var density = Application.Context.Resources.DisplayMetrics.Density;
            if (density >= 4) return "Android-xxxhdpi";
            if (density >= 3) return "Android-xxhdpi";
            if (density >= 2) return "Android-xhdpi";
            if (density >= 1.5) return "Android-hdpi";
            return "Android-mdpi";
        }
    }
}
