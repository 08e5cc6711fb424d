// Stand-in for the OneSignal SDK's notification types (namespace OneSignalSDK.Xamarin.Core).
using System.Collections.Generic;

namespace OneSignalSDK.Xamarin.Core
{
    public delegate Notification NotificationWillShowDelegate(Notification notification);

    public delegate void NotificationOpenedDelegate(NotificationOpenedResult result);

    public delegate void PushSubscriptionStateChangedDelegate(PushSubscriptionState current, PushSubscriptionState previous);

    /// <summary>
    /// OneSignal's Notification also holds title and body; this stub keeps only these two.
    /// </summary>
    public class Notification
    {
        public string notificationId { get; set; }

        public Dictionary<string, object> additionalData { get; set; }
    }

    public class NotificationOpenedResult
    {
        public Notification notification { get; set; }
    }

    public class PushSubscriptionState
    {
        public bool isSubscribed { get; set; }

        public string userId { get; set; }
    }
}
