/*
 * Ends the app by finishing the current Forms activity and every activity below it in the same
 * task that shares its affinity.
 */
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using Android.App;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Droid.Services
{
    public class CloseApplicationService : ICloseApplication
    {
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            activity.FinishAffinity();
        }
    }
}
