/*
 * Holds fixed app-wide settings (API address, service keys, site and help links, payment values)
 * plus two static fields shared at run time. Const values are copied into each caller at compile
 * time. DeviceHeight is the pixel height divided by the density, e.g. 2400 / 3.0 = 800
 * device-independent units. It is computed once, when the type initializes, so later orientation
 * or display changes do not update it.
 */
using Xamarin.Essentials;

namespace LorbeTra.Mobile
{
    public static class Constants
    {
        public const string ApiBaseUrl = "http://api.carshare.example/";
        public const int ApiPort = 80;

        public const string SyncfusionKey = "YOUR_SYNCFUSION_LICENSE_KEY";
        public const string GeocodingAPIKey = "YOUR_GOOGLE_GEOCODING_API_KEY";
        public const string ONESIGNAL_APPID = "YOUR_ONESIGNAL_APP_ID";

        // App Website
        public const string Company_Website_URL = "https://www.carshare.example/";
        public const string Term_of_Service_URL = "https://www.carshare.example/term-of-service/";
        public const string Privacy_Policy_URL = "https://www.carshare.example/privacy-policy/";
        public const string FAQ_URL = "https://www.carshare.example/faq/";

        public const string HELP_URL = "";
        public const string HELP_EMAIL = "help@carshare.example";
        public const string HELP_WHATSAPP = "60000000000";
        public const string PAYMENT_GATEWAY_KEY = "YOUR_PAYMENT_GATEWAY_KEY";
        public const string HOTLINE = "1700000000";
        public const string SENANGPAY_URL = "https://app.senangpay.my/";

        // Where the renter dashboard was last scrolled to; unset until something saves it.
        public static double? ScrollPosition;

        //height of the device display
        public static double DeviceHeight =
            DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
    }
}
