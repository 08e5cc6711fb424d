// Stands in for Android starting the app (MainActivity.OnCreate and LoadApplication): sets up Xamarin.Forms for this
// device, registers the platform services, points the app at the backend and loads App on the UI thread.
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LorbeTra.Api;
using LorbeTra.Mobile;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.Droid;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Essentials = Xamarin.Essentials;

namespace LorbeTra.Device
{
    public sealed class DeviceHost : IAsyncDisposable
    {
        static string lastDataDirectory;
        readonly (string Name, string Value)[] savedEnvironment;
        readonly Action<string> onOpened;
        readonly string platform;

        DeviceHost((string, string)[] savedEnvironment, string platform)
        {
            this.savedEnvironment = savedEnvironment;
            this.platform = platform;
            Loop = new UiLoop();
            Notices = new Notices();
            Phone = new PhoneState();
            Screen = new Screen(Loop, Notices);
            onOpened = what => Notices.Add("opened: " + what);
        }

        public Screen Screen { get; }

        public UiLoop Loop { get; }

        public Notices Notices { get; }

        public PhoneState Phone { get; }

        /// <summary>The backend stand-in this device started in-process, or null when it was given an address.</summary>
        public ApiServer Api { get; private set; }

        public string ApiUrl { get; private set; }

        public App App { get; private set; }

        /// <summary>
        /// Starts the app. The backend is apiUrl, else LORBETRA_API_URL, else an API stand-in started here on a free
        /// port (LORBETRA_MAPS_URL and LORBETRA_ONESIGNAL_URL follow it unless set). dataDirectory, when given, is the phone's storage (where
        /// the app's cache keeps the sign-in): the same directory again is the same phone after a restart, another one
        /// is a new phone (no location, no permission granted).
        /// platform is what Device.RuntimePlatform answers: Android, or iOS where the app behaves otherwise there.
        /// </summary>
        public static async Task<DeviceHost> StartAsync(string apiUrl = null, string dataDirectory = null, string platform = Xamarin.Forms.Device.Android)
        {
            var saved = new[] { "LORBETRA_API_URL", "LORBETRA_MAPS_URL", "LORBETRA_ONESIGNAL_URL", "XDG_DATA_HOME" }
                .Select(name => (name, Environment.GetEnvironmentVariable(name))).ToArray();
            var host = new DeviceHost(saved, platform);
            try
            {
                apiUrl = apiUrl ?? Environment.GetEnvironmentVariable("LORBETRA_API_URL");
                if (string.IsNullOrEmpty(apiUrl))
                {
                    host.Api = await ApiServer.StartAsync("http://127.0.0.1:0");
                    apiUrl = host.Api.Address;
                }
                apiUrl = apiUrl.TrimEnd('/') + "/";
                host.ApiUrl = apiUrl;
                Environment.SetEnvironmentVariable("LORBETRA_API_URL", apiUrl);
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LORBETRA_MAPS_URL")))
                {
                    Environment.SetEnvironmentVariable("LORBETRA_MAPS_URL", apiUrl + "maps/");
                }
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LORBETRA_ONESIGNAL_URL")))
                {
                    Environment.SetEnvironmentVariable("LORBETRA_ONESIGNAL_URL", apiUrl + "onesignal/");
                }
                if (dataDirectory != null)
                {
                    // The system answers a folder under the phone's storage only once that storage exists.
                    System.IO.Directory.CreateDirectory(dataDirectory);
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataDirectory);
                    if (dataDirectory != lastDataDirectory)
                    {
                        Essentials.Platform.Reset();
                    }
                    lastDataDirectory = dataDirectory;
                }
                host.Loop.Invoke(host.Launch);
                host.Screen.Settle();
                return host;
            }
            catch
            {
                await host.DisposeAsync();
                throw;
            }
        }

        /// <summary>What MainActivity.OnCreate and OnStart do, on the UI thread.</summary>
        void Launch()
        {
            PlatformServices.Init(Loop, Notices, platform);
            Essentials.Platform.Opened += onOpened;
            DependencyService.RegisterSingleton<IToastMessage>(new ToastMessageService(Notices));
            DependencyService.RegisterSingleton<IStatusBar>(new StatusBarService(Phone));
            DependencyService.RegisterSingleton<IBrightnessService>(new BrightnessService(Phone));
            DependencyService.RegisterSingleton<IOrientationService>(new OrientationService(Phone));
            DependencyService.RegisterSingleton<IAppSettingsHelper>(new AppSettingsService(Notices));
            DependencyService.RegisterSingleton<ICloseApplication>(new CloseApplicationService(Notices, Phone));
            App = new App(new DroidBootstrap());
            Application.Current = App;
            App.SendStart();
        }

        /// <summary>Closes the app and the device: the popups and the app's subscriptions go, Application.Current is cleared, the API stand-in
        /// (if this device started it) stops and the environment is as before.</summary>
        public async ValueTask DisposeAsync()
        {
            Screen.Detach();
            Essentials.Platform.Opened -= onOpened;
            try
            {
                Loop.Invoke(() =>
                {
                    // The system's permission dialogs close with the app, as denied.
                    foreach (var prompt in Essentials.Platform.Prompts)
                    {
                        prompt.Answer(false);
                    }
                    foreach (var popup in PopupNavigation.Instance.PopupStack.Reverse())
                    {
                        PopupNavigation.Instance.RemovePageAsync(popup);
                    }
                    if (App != null)
                    {
                        App.SendSleep();
                    }
                    Application.ClearCurrent();
                    // The app's process ends, and its MessagingCenter subscriptions with it.
                    typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                });
            }
            finally
            {
                Loop.Dispose();
                if (Api != null)
                {
                    await Api.StopAsync();
                }
                foreach (var (name, value) in savedEnvironment)
                {
                    Environment.SetEnvironmentVariable(name, value);
                }
            }
        }
    }
}
