/*
 * Sets up the app and picks its first page: the constructor loads XAML, starts the Akavache cache,
 * registers dependencies and then chooses a page. Without a stored username it shows onboarding in
 * the login navigation container. Otherwise GoToMainPage starts push notifications and shows the
 * home page in the main container. OnStart begins App Center analytics and crash reporting.
 */
using FreshMvvm;

using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.Abstractions;
using System.Threading.Tasks;

using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;

using Microsoft.AppCenter.Crashes;

namespace LorbeTra.Mobile
{
    public partial class App : Application
    {

        /// <summary>
        /// Names that tell the two navigation stacks apart, login and main.
        /// </summary>
        public const string MAIN_CONTAINER_NAME = "MainContainer";
        public const string LOGIN_CONTAINER_NAME = "LOGIN_CONTAINER_NAME";

        public const string AppLinkDomain = "lorbetra.example";
        public const string AppLinkAppName = "/com.lorbetra.mobile";

        public const string PaymentSuccessAppLinkpath = "/payment/success";

        public App(AppBootstrap bootstrap)
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            InitializeComponent();

            Akavache.Registrations.Start("Lorbetra");
            // This must run before InitPage, which resolves the token store from FreshIOC.
            bootstrap.RegisterDependencies();


            InitPage();


        }

        private void InitPage()
        {
            var tokenStore = FreshIOC.Container.Resolve<ISecurityTokenDataStore>();
            string appSub = null;

            // This blocks until the async username lookup finishes, so the first page is set
            // before the constructor returns.
            Task.Run(async () => appSub = await tokenStore.GetUsername()).Wait();

            // A null or empty username counts as signed out.
            if (string.IsNullOrEmpty(appSub))
            {
                var loginPage = FreshPageModelResolver.ResolvePageModel<OnBoardingPageModel>();
                var loginContainer = new FreshNavigationContainer(loginPage, LOGIN_CONTAINER_NAME);
                MainPage = loginContainer;
                return;
            }

            GoToMainPage();
        }


        /// <summary>
        /// This is static, so code elsewhere can switch to the main stack through
        /// Application.Current, for example after sign-in.
        /// </summary>
        public static void GoToMainPage()
        {
            var pushService = FreshIOC.Container.Resolve<IPushNotificationService>();
            pushService.InitOneSignal();

            var mainPage = FreshPageModelResolver.ResolvePageModel<HomePageModel>();
            var mainContainer = new FreshNavigationContainer(mainPage, MAIN_CONTAINER_NAME);
            Application.Current.MainPage = mainContainer;

        }


        protected override void OnStart()
        {

            AppCenter.Start("android=YOUR_ANDROID_APP_SECRET;ios=YOUR_IOS_APP_SECRET",
                 typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
