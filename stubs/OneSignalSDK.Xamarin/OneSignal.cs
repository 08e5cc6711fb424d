// Stand-in for the OneSignal SDK's entry point OneSignal.Default: records what the app sets, in memory; once push is on,
// the device is subscribed (its player id kept in the phone's storage) and the pushes that OneSignal's service at
// LORBETRA_ONESIGNAL_URL holds for it are shown to the app's handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using OneSignalSDK.Xamarin.Core;

namespace OneSignalSDK.Xamarin
{
    public static class OneSignal
    {
        public static OneSignalImplementation Default { get; } = new OneSignalImplementation();
    }

    public sealed class OneSignalImplementation
    {
        private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

        internal OneSignalImplementation()
        {
        }

        /// <summary>
        /// Raised when a notification arrives while the app is open; the returned notification is shown.
        /// </summary>
        public event NotificationWillShowDelegate NotificationWillShow;

        public event NotificationOpenedDelegate NotificationOpened;

        public event PushSubscriptionStateChangedDelegate PushSubscriptionStateChanged;

        internal string AppId { get; private set; }

        private SynchronizationContext _appContext;
        private CancellationTokenSource _delivery;
        private bool _pushEnabled;

        /// <summary>
        /// On: the phone is subscribed and takes its pushes; off: it takes none (the service keeps them).
        /// </summary>
        public bool PushEnabled
        {
            get => _pushEnabled;
            set
            {
                _pushEnabled = value;
                if (value && _delivery == null)
                {
                    Subscribe();
                }
                else if (!value)
                {
                    _delivery?.Cancel();
                    _delivery = null;
                }
            }
        }

        /// <summary>
        /// The app's start: the handlers and the delivery of an earlier run of the app are dropped.
        /// </summary>
        public void Initialize(string appId)
        {
            AppId = appId;
            _appContext = SynchronizationContext.Current ?? new SynchronizationContext();
            _delivery?.Cancel();
            _delivery = null;
            NotificationWillShow = null;
            NotificationOpened = null;
            PushSubscriptionStateChanged = null;
        }

        /// <summary>
        /// A phone subscribes once: its new player id is a subscription state change; later runs keep the stored id.
        /// </summary>
        private void Subscribe()
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "onesignal-player-id");
            string playerId = File.Exists(file) ? File.ReadAllText(file) : null;
            bool isNew = playerId == null;
            if (isNew)
            {
                playerId = Guid.NewGuid().ToString();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, playerId);
            }
            _delivery = new CancellationTokenSource();
            string service = Environment.GetEnvironmentVariable("LORBETRA_ONESIGNAL_URL");
            if (service != null)
            {
                Task.Run(() => DeliverAsync(service, playerId, _appContext, _delivery.Token));
            }
            if (isNew)
            {
                PushSubscriptionStateChanged?.Invoke(new PushSubscriptionState { isSubscribed = true, userId = playerId }, new PushSubscriptionState());
            }
        }

        /// <summary>
        /// Asks the service for the device's pushes (one a line: id, a tab, its type) and hands each, while push is on, to
        /// NotificationWillShow on the app's thread; stops when the app starts again or the service is gone.
        /// </summary>
        private async Task DeliverAsync(string service, string playerId, SynchronizationContext context, CancellationToken stop)
        {
            using (var http = new HttpClient())
            {
                while (!stop.IsCancellationRequested)
                {
                    string text;
                    try
                    {
                        text = await http.GetStringAsync(service + "notifications?player=" + Uri.EscapeDataString(playerId));
                        await Task.Delay(250, stop);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    foreach (var line in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var parts = line.Split('\t');
                        var notification = new Notification { notificationId = parts[0], additionalData = new Dictionary<string, object> { ["type"] = parts[1] } };
                        context.Post(_ =>
                        {
                            if (_pushEnabled && !stop.IsCancellationRequested)
                            {
                                NotificationWillShow?.Invoke(notification);
                            }
                        }, null);
                    }
                }
            }
        }

        /// <summary>
        /// No device prompts here: the request completes at once.
        /// </summary>
        public Task PromptForPushNotificationsWithUserResponse(bool fallbackToSettings)
        {
            return Task.CompletedTask;
        }

        public Task<bool> SendTag(string key, string value)
        {
            lock (_tags)
            {
                _tags[key] = value;
            }

            return Task.FromResult(true);
        }
    }
}
