/*
 * Sizes popups as fixed fractions of the main display, in device-independent units, recomputed on
 * every property read.
 */
using Xamarin.Essentials;

namespace LorbeTra.Mobile.Page.PopupPages
{
    public class PopupPageSize
    {
        /// <summary>
        /// Dividing pixel width by density gives device-independent units; for example, 1080 pixels
        /// at density 3 gives 360, so this returns 288.
        /// </summary>
        public static double MediumWidth => 0.8 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
        public static double LongWidth => 0.9 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
        public static double SmallWidth => 0.45 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
        public static double ExtraSmallWidth => 0.25 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
        public static double DeviceHeight => 0.8 * (DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density);
    }
}
