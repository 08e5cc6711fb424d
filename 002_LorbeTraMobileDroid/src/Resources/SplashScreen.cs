/*
 * Launcher activity that shows the splash theme and at once hands off to MainActivity. OnResume
 * starts MainActivity and copies any extras from the launching intent, so data passed to the app
 * reaches the main activity. NoHistory drops the splash from the back stack once it is left, and
 * the other overrides only call their base.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;


namespace LorbeTra.Mobile.Droid.Resources
{
    [Activity(Theme = "@style/MainTheme.Splash", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.UiMode | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.SmallestScreenSize))]
    public class SplashScreen : AndroidX.AppCompat.App.AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Intent intent = new Intent(this, typeof(MainActivity));
            // Extras are copied only when present, and each resume starts MainActivity again.
            if (this.Intent.Extras != null)
            {
                intent.PutExtras(this.Intent.Extras);
            }
            StartActivity(intent);
        }

        public override void OnBackPressed() { base.OnBackPressed(); }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }
    }
}
