/*
 * Forces the current Forms activity into landscape or portrait, or back to sensor rotation within
 * the user's rotation-lock preference, by casting Forms.Context to Activity on each call.
 */
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using Android.App;
using Android.Content.PM;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Droid.Services
{
    public class OrientationService : IOrientationService
    {

        public void Landscape()
        {
            ((Activity)Forms.Context).RequestedOrientation = ScreenOrientation.Landscape;
           
        }

        public void Portrait()
        {
            ((Activity)Forms.Context).RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void FullUser()
        {
            ((Activity)Forms.Context).RequestedOrientation = ScreenOrientation.FullUser;
        }
    }
}
