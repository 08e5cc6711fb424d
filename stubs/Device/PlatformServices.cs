// Stands in for Xamarin.Forms' Android platform hooks (what Forms.Init sets up): the platform services on the UI
// loop, the device's screen metrics, the animation ticker and the system styles.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LorbeTra.Device
{
    public sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly UiLoop loop;
        readonly Notices notices;

        public PlatformServices(UiLoop loop, Notices notices, string runtimePlatform)
        {
            this.loop = loop;
            this.notices = notices;
            RuntimePlatform = runtimePlatform;
        }

        /// <summary>Sets Xamarin.Forms up for this device, as Forms.Init does on Android (or, when the app is asked
        /// about iOS, as it would on an iPhone: only Device.RuntimePlatform differs).</summary>
        public static void Init(UiLoop loop, Notices notices, string runtimePlatform)
        {
            Ticker.SetDefault(null);
            Xamarin.Forms.Device.PlatformServices = new PlatformServices(loop, notices, runtimePlatform);
            Xamarin.Forms.Device.Info = new PhoneInfo();
            Xamarin.Forms.Device.SetIdiom(TargetIdiom.Phone);
            Xamarin.Forms.Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        public bool IsInvokeRequired => !loop.IsUiThread;

        /// <summary>
        /// This always answers Light, unlike Forms on Android, which answers Dark when the phone is
        /// in night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform { get; }

        public void BeginInvokeOnMainThread(Action action)
        {
            loop.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new LoopTicker(loop);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return Hex(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        }

        public string GetMD5Hash(string input)
        {
            return Hex(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        /// <summary>Android's sizes in points for the named font sizes.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return http.GetStreamAsync(uri, cancellationToken);
        }

        /// <summary>The app's own store, a folder under the phone's storage, as Android gives each app.</summary>
        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStore(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IsolatedStorage"));
        }

        /// <summary>
        /// This only records a notice, while Forms on Android starts an activity that views the
        /// link.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            notices.Add("opened: browser " + uri.OriginalString);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            loop.StartTimer(interval, callback);
        }

        public void QuitApplication()
        {
            notices.Add("app closed");
        }

        /// <summary>No native views here: a view's own size is what it requests.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));
        }

        /// <summary>Files at paths relative to the store's folder.</summary>
        sealed class AppStore : IIsolatedStorageFile
        {
            readonly string root;

            public AppStore(string root)
            {
                this.root = root;
                Directory.CreateDirectory(root);
            }

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        /// <summary>A portrait phone of 1080 x 2400 pixels at 2.625 pixels a point.</summary>
        sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// This size is fixed and stays portrait even after OrientationService sets Landscape,
            /// unlike Forms on Android, where the sizes follow the real display as it turns.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 2400);

            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2400 / ScalingFactor);

            public override double ScalingFactor => 2.625;
        }

        /// <summary>Animation frames every 16 ms on the UI loop while Xamarin.Forms has animations running.</summary>
        sealed class LoopTicker : Ticker
        {
            readonly UiLoop loop;
            Timer timer;

            public LoopTicker(UiLoop loop)
            {
                this.loop = loop;
            }

            protected override void EnableTimer()
            {
                timer?.Dispose();
                timer = new Timer(_ => loop.PostBackground(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>The styles Device.Styles names, as Android's resources give them.</summary>
        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var resources = new ResourceDictionary();
                resources[Xamarin.Forms.Device.Styles.TitleStyleKey] = LabelStyle(24);
                resources[Xamarin.Forms.Device.Styles.SubtitleStyleKey] = LabelStyle(16);
                resources[Xamarin.Forms.Device.Styles.BodyStyleKey] = LabelStyle(16);
                resources[Xamarin.Forms.Device.Styles.CaptionStyleKey] = LabelStyle(12);
                resources[Xamarin.Forms.Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
                resources[Xamarin.Forms.Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
                return resources;
            }

            static Style LabelStyle(double fontSize)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
                return style;
            }
        }
    }
}
