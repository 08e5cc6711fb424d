/*
 * Hides or shows the Android status bar by toggling the Fullscreen flag on the current Forms
 * activity's window.
 */
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using Android.Views;
using Android.App;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Droid.Services
{
    public class StatusBarImplementation : IStatusBar
    {
        private WindowManagerFlags _originalFlags = 0;

        public void HideStatusBar()
        {
            var activity = (Activity)Forms.Context;
            var attributes = activity.Window.Attributes;
            _originalFlags = attributes.Flags;
            // Only the Fullscreen bit is added here and cleared in ShowStatusBar, leaving other
            // window flags as they were; reassigning Attributes makes the window apply the change.
            attributes.Flags |= WindowManagerFlags.Fullscreen;
            activity.Window.Attributes = attributes;
        }

        public void ShowStatusBar()
        {
            var activity = (Activity)Forms.Context;
            var attributes = activity.Window.Attributes;
            attributes.Flags &= ~WindowManagerFlags.Fullscreen;
            activity.Window.Attributes = attributes;
        }
    }
}
