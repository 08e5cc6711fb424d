/*
 * Opens the system application details settings screen for a fixed package name.
 */
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using Android.Content;
using Android.Net;
using Android.App;

namespace LorbeTra.Mobile.Droid.Services
{
    public class AppSettingsService : IAppSettingsHelper
    {
        public void OpenAppSettings()
        {
            Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            // NewTask is required because the activity is started from the application context,
            // not from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            string packageName = "com.lorbetra.mobile";
            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", packageName, null);
            intent.SetData(uri);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
