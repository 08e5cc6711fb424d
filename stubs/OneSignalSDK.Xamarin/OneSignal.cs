// Stand-in for the OneSignal SDK's entry point OneSignal.Default: records what the app sets, in memory.
using System;
using System.Collections.Generic;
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

        internal string AppId { get; private set; }

        public bool PushEnabled { get; set; }

        public void Initialize(string appId)
        {
            AppId = appId;
        }

        /// <summary>
        /// No device prompts here: the request completes at once.
        /// </summary>
        public Task PromptForPushNotificationsWithUserResponse(bool fallbackToSettings)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// What OneSignal's service does when a push for this device arrives while the app is open: the app's handler
        /// sees it first and answers what is shown.
        /// </summary>
        public Notification Receive(Notification notification)
        {
            return NotificationWillShow == null ? notification : NotificationWillShow(notification);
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
