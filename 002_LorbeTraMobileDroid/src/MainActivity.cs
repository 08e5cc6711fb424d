using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using CarouselView.FormsPlugin.Android;
using FFImageLoading.Forms.Platform;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.Droid.Services;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using GoogleMapsPlatformConfig = Xamarin.Forms.GoogleMaps.Android.PlatformConfig;

namespace LorbeTra.Mobile.Droid
{
    /// <summary>
    /// Started by SplashScreen. Sets up Xamarin.Forms and the libraries that have a platform part,
    /// registers the platform services that the shared code takes from DependencyService, and
    /// loads the app.
    /// </summary>
    [Activity(Label = "LorbeTra", Theme = "@style/MainTheme", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.UiMode | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.SmallestScreenSize))]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // BrightnessService, ToastMessageService and Plugin.Media reach the activity through
            // CrossCurrentActivity; permissions, the launcher and ZXing through Xamarin.Essentials.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            global::Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            Rg.Plugins.Popup.Popup.Init(this);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);
            // Marker icons go through the caching factory, so a repeated icon is built once.
            global::Xamarin.FormsGoogleMaps.Init(this, savedInstanceState, new GoogleMapsPlatformConfig
            {
                BitmapDescriptorFactory = new CachingNativeBitmapDescriptorFactory()
            });
            global::ZXing.Net.Mobile.Forms.Android.Platform.Init();
            CarouselViewRenderer.Init();

            DependencyService.Register<IToastMessage, ToastMessageService>();
            DependencyService.Register<IStatusBar, StatusBarImplementation>();
            DependencyService.Register<IBrightnessService, BrightnessService>();
            DependencyService.Register<IOrientationService, OrientationService>();
            DependencyService.Register<IAppSettingsHelper, AppSettingsService>();
            DependencyService.Register<ICloseApplication, CloseApplicationService>();

            LoadApplication(new App(new DroidBootstrap()));
        }

        /// <summary>
        /// Xamarin.Essentials completes its pending permission requests from here.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            global::Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// With a popup open, Back goes to the top popup, which closes unless its OnBackButtonPressed
        /// returns true (ImagePopupPage asks PopupUtils.CheckIsALoadingPopup); with none, Back goes
        /// to the pages as usual.
        /// </summary>
        public override void OnBackPressed()
        {
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }
    }
}
