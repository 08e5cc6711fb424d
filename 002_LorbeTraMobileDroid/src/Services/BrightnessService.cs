/*
 * Reads the system-wide screen brightness setting and sets brightness for the current activity's
 * window only.
 */
using Android.Provider;
using Android.Views;
using Plugin.CurrentActivity;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;

namespace LorbeTra.Mobile.Droid.Services
{
    public class BrightnessService : IBrightnessService
    {
        public float GetBrightness()
        {
            // The system setting is an integer, usually 0 to 255, returned unscaled as a float.
            var window = Settings.System.GetInt(CrossCurrentActivity.Current.Activity.ContentResolver, Settings.System.ScreenBrightness);
            return window;
        }

        public void SetBrightness(float factor)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var attributes = new WindowManagerLayoutParams();
            attributes.CopyFrom(activity.Window.Attributes);
            // Window brightness runs from 0 to 1, with negative values meaning the user's
            // preferred level; reassigning Attributes applies the copy.
            attributes.ScreenBrightness = factor;
            activity.Window.Attributes = attributes;
        }
    }
}
