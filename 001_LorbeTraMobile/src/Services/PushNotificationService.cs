/*
 * Connects the app to OneSignal push notifications and links the device to the signed-in user.
 * InitOneSignal initializes the SDK, requests notification permission, attaches three SDK event
 * handlers, enables push and tags the device with the stored username under the key "sub". When
 * the push subscription becomes active, a handler also registers the player id and the username
 * with the backend. A foreground notification of the booking-success type triggers a refresh of
 * the home page's latest booking. Opening a notification of certain types stores the lowercased
 * type name in the token store. Unsubcribe only turns push off on the SDK.
 */
using FreshMvvm;
using Newtonsoft.Json;
using OneSignalSDK.Xamarin;
using OneSignalSDK.Xamarin.Core;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.OneSignal;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Services
{
    public class PushNotificationService : IPushNotificationService
    {
        private readonly ISecurityTokenDataStore _securityTokenDataStore;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IConnectivityCheckService _connectivityCheckService;

        public PushNotificationService(ISecurityTokenDataStore securityTokenDataStore,
            IHttpClientFactory httpClientFactory,
            IConnectivityCheckService connectivityCheckService)
        {
            _httpClientFactory = httpClientFactory;
            _connectivityCheckService = connectivityCheckService;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// Because this method is async void, it returns to its caller at the first await, and the
        /// tag may be sent after the caller has moved on.
        /// </summary>
        public async void InitOneSignal()
        {
            OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
            // The handlers are attached only after the permission prompt completes, so events
            // raised before then do not reach this service.
            await OneSignal.Default.PromptForPushNotificationsWithUserResponse(true);

            OneSignal.Default.NotificationOpened += Default_NotificationOpened;
            OneSignal.Default.NotificationWillShow += Default_NotificationWillShow;
            OneSignal.Default.PushSubscriptionStateChanged += Default_PushSubscriptionStateChanged;
            OneSignal.Default.PushEnabled = true;
            // The tag is sent on every initialization, using whatever username is stored at that
            // moment.
            await AddPlayerTag();
        }

        private async Task AddPlayerTag()
        {
            var username = await _securityTokenDataStore.GetUsername();
            // Without a stored user the device is left untagged, and initialization still
            // finishes.
            if (username == null)
            {
                return;
            }

            await OneSignal.Default.SendTag("sub", username);
        }

        private Notification Default_NotificationWillShow(Notification notification)
        {
            System.Console.WriteLine("notification id:" + notification.notificationId);
            var additionalData = notification.additionalData;
            // The type value is compared in lowercased string form against the lowercased enum
            // member name, so a payload of "BOOKINGSUCCESSFULLY" matches BookingSuccessfully.
            if (additionalData != null && additionalData.ContainsKey("type") && additionalData.TryGetValue("type", out var type))
            {
                if (type.ToString().ToLower() == NotificationType.BookingSuccessfully.ToString().ToLower())
                {
                    // The refresh reaches the page model only when the root is a NavigationPage
                    // whose visible page is a HomePage bound to a HomePageModel. On any other
                    // screen nothing is refreshed.
                    if (Application.Current.MainPage is NavigationPage navPage)
                    {
                        if (navPage.CurrentPage is LorbeTra.Mobile.Page.General.HomePage homePage)
                        {
                            if (homePage.BindingContext is HomePageModel homePageModel)
                            {
                                homePageModel.GetLatestBookingRequestCommand.Execute(null);
                            }
                        }
                    }
                }
                else if (type.ToString().ToLower() == NotificationType.RefundDeposit.ToString().ToLower())
                {

                }
                else if (type.ToString().ToLower() == NotificationType.HostRejectBooking.ToString().ToLower())
                {
                }
            }
            return notification;
        }

        /// <summary>
        /// Registration runs only on a transition into the subscribed state. The first check drops
        /// unsubscribing. The second drops events where the flag did not change, so false to true
        /// passes and true to true stops.
        /// </summary>
        private async void Default_PushSubscriptionStateChanged(PushSubscriptionState current, PushSubscriptionState previous)
        {
            if (!current.isSubscribed)
            {
                return;
            }

            if (previous.isSubscribed == current.isSubscribed)
            {
                return;
            }

            // When the device is offline or no user is stored, the handler returns with no error
            // shown and no retry.
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                return;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (username == null)
            {
                return;
            }

            // Key and Value repeat the tag that AddPlayerTag sets through the SDK, and
            // current.userId links the backend record to this device's player id.
            var dto = new OneSignalTagDTO();
            dto.Key = "sub";
            dto.Value = username;
            dto.OnesignalPlayerId = current.userId;
            dto.Sub = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/notification/registerOneSignalAccTag", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(content);
            }
        }

        private async void Default_NotificationOpened(NotificationOpenedResult result)
        {
            var additionalData = result.notification.additionalData;
            // Here the token store comes from the FreshIOC container, not from the injected
            // _securityTokenDataStore field.
            var tokenDataStore = FreshIOC.Container.Resolve<ISecurityTokenDataStore>();
            if (additionalData != null && additionalData.ContainsKey("type") && additionalData.TryGetValue("type", out var type))
            {
                if (type.ToString().ToLower() == NotificationType.BookingSuccessfully.ToString().ToLower())
                {
                    // Only BookingSuccessfully and HostRejectBooking are saved, each stored as the
                    // lowercased type string. RefundDeposit and unrecognized types leave the store
                    // unchanged.
                    await tokenDataStore.SaveNotificationType(type.ToString().ToLower());
                }
                else if (type.ToString().ToLower() == NotificationType.RefundDeposit.ToString().ToLower())
                {

                }
                else if (type.ToString().ToLower() == NotificationType.HostRejectBooking.ToString().ToLower())
                {
                    await tokenDataStore.SaveNotificationType(type.ToString().ToLower());
                }
            }
        }

        public void Unsubcribe()
        {
            // Only the SDK's push flag is cleared. The "sub" tag is not removed and the backend is
            // not called.
            OneSignal.Default.PushEnabled = false;
        }
    }
}
