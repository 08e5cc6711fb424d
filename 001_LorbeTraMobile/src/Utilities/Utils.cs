/*
 * A static toolbox for the Xamarin.Forms app. It reads theme colours from application resources,
 * validates text input, picks or takes photos after a permission check, shows alerts and popups,
 * swaps the root page on logout or home switching, and opens the phone dialler, map apps, a
 * browser or the QR scanner. It also fetches device location, does the price and distance
 * arithmetic, and turns a RentalJobDTO into a TripViewModel. During that conversion the status
 * text, icon and colour helpers read fields already copied onto the view model. Map navigation
 * runs as a chain: ChooseNavApp returns a label, OpenNavApp matches it, and OpenMapsNavigation
 * builds the URL.
 */
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Enum.ipay88;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.General;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.ViewModel.User;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using ZXing.Mobile;
using FreshMvvm;
using System.Text.RegularExpressions;
using Akavache;
using System.Threading;
using LorbeTra.Mobile.Page.PopupPages;

namespace LorbeTra.Mobile.Utilities
{
    /// <summary>
    /// Holds no fields, so every method depends only on its arguments and on shared platform
    /// objects such as Application.Current, the popup stack and the secure cache.
    /// </summary>
    public static class Utils
    {
        #region Common utils

        /// <summary>
        /// Each colour getter indexes the current application's resource dictionary by key and
        /// casts to Color, so a missing key or a non-Color value under that key throws instead of
        /// returning a default.
        /// </summary>
        public static Color GetOwnerPrimaryBackgroundColor()
        {
            return (Color)Application.Current.Resources["OwnerPrimaryBackgroundColor"];
        }

        public static Color GetFifthBackgroundColor()
        {
            return (Color)Application.Current.Resources["FifthBackgroundColor"];
        }

        public static Color GetPrimaryBackgroundColor()
        {
            return (Color)Application.Current.Resources["PrimaryBackgroundColor"];
        }

        public static Color GetPrimaryButtonColor()
        {
            return (Color)Application.Current.Resources["PrimaryButtonColor"];
        }

        public static Color GetPrimaryTextColor()
        {
            return (Color)Application.Current.Resources["PrimaryTextColor"];
        }

        public static Color GetSecondaryEntryBorderColor()
        {
            return (Color)Application.Current.Resources["SecondaryEntryBorderColor"];
        }

        public static Color GetErrorTextColor()
        {
            return (Color)Application.Current.Resources["ErrorTextColor"];
        }

        public static Color GetSuccessfulTextColor()
        {
            return (Color)Application.Current.Resources["SuccessfulTextColor"];
        }

        public static bool IsValidEmail(string email)
        {
            // Match group 1 is the "@" and group 2 is everything after it; the domain is converted
            // to its ASCII (punycode) form so that international names still match the ASCII-only
            // pattern below, e.g. "bücher.de" becomes "xn--bcher-kva.de".
            string DomainMapper(Match match)
            {
                var idn = new System.Globalization.IdnMapping();
                string domainName = idn.GetAscii(match.Groups[2].Value);
                return match.Groups[1].Value + domainName;
            }

            //Check if the given string is empty or not
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }
            //Normalize the domain
            try
            {
                // The 200 ms timeout limits regex work on hostile or huge input; ArgumentException
                // comes from IdnMapping.GetAscii when the domain part is not a valid IDN label
                // sequence, and both cases are reported as invalid rather than thrown.
                email = Regex.Replace(email, @"(@)(.+)$", DomainMapper, RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            const string pattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
            //Check if the email is of abc@xyz.com or of abc@xyz.com.nr pattern.
            try
            {
                // IgnoreCase has no effect on this pattern since it contains no letters; the
                // separate 250 ms timeout again turns a slow match into false.
                return Regex.IsMatch(email, pattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts any non-empty string, so format checks such as digits only or length are not
        /// applied here; a single space counts as valid.
        /// </summary>
        public static bool IsValidPhoneNumber(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run cheapest first: null or empty, then length above 20, then length below 8, and
        /// only then the regex, so an out-of-range length is rejected without running the pattern.
        /// </summary>
        public static bool IsValidPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }

            // max length
            if (password.Length > 20)
            {
                // return false if string too long
                return false;
            }

            // min length
            if (password.Length < 8)
            {
                // return false if string too short
                return false;
            }

            // Must contain a numeral, a lowercase letter, an uppercase letter and a special character
            const string pattern = @"^(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[!,@,#,$,%,^,&,*,?,_,~,-,£]).{8,20}$";
            // The lookaheads demand at least one digit, one lowercase letter, one uppercase letter
            // and one character from the bracketed symbol set, e.g. "Passw0rd!" passes while
            // "password1!" fails for lack of an uppercase letter; the non-empty test repeats the
            // earlier guard.
            if (!string.IsNullOrEmpty(password) && !Regex.IsMatch(password, pattern))
            {
                // return false if password does not meet requirements
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when photo-library permission is refused, when picking is unsupported
        /// (after showing an alert), or when the user closes the picker without choosing; otherwise
        /// returns the picked file with the same size and quality settings as TakePhotoAsync.
        /// </summary>
        public static async Task<MediaFile> ChooseFromGallery()
        {
            var isPermissionGranted = await PermissionUtils.IsPhotoAccessPermissionGranted();
            if (!isPermissionGranted) return null;

            // The media plugin must be initialised before its capability flags or pick and take
            // calls are used; repeating this on each call keeps the methods independent of app
            // start-up order.
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert,
                    AppResources.NotSupported,
                    AppResources.NotSupportingThisFunction,
                    "Ok", false);
                return null;
            }

            // Custom sizing with CustomPhotoSize 45 shrinks the image, compression quality 95
            // keeps JPEG loss low, and RotateImage false leaves orientation handling to the
            // plugin's defaults.
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Custom,
                CustomPhotoSize = 45,
                CompressionQuality = 95,
                RotateImage = false
            });

            if (file == null)
                return null;
            return file;
        }

        /// <summary>
        /// isSeflie selects the front camera instead of the rear one as the default; the permission
        /// check, unsupported-device alert and null-on-cancel behaviour match ChooseFromGallery.
        /// </summary>
        public static async Task<MediaFile> TakePhotoAsync(bool isSeflie = false)
        {
            //Check camera permission
            var isPermissionGranted = await PermissionUtils.IsCameraPermissionGranted();
            if (!isPermissionGranted) return null;

            await CrossMedia.Current.Initialize(); 

            // A device may lack a camera or lack capture support separately, so either missing
            // capability shows the alert and stops before the capture call would fail.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.NoCamera, AppResources.NoCamera, "Ok", false);
                return null;
            }

            var cameraType = CameraDevice.Rear;

            if (isSeflie) cameraType = CameraDevice.Front;

            // SaveToAlbum false keeps the captured photo out of the user's gallery; the size,
            // quality and rotation values mirror the gallery picker so both sources give
            // comparable files.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                DefaultCamera = cameraType,
                RotateImage = false,
                CompressionQuality = 95,
                SaveToAlbum = false,
                PhotoSize = PhotoSize.Custom,
                CustomPhotoSize = 45
            });

            if (file == null)
                return null;
            return file;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions; it starts the
        /// popup and returns at its first await.
        /// </summary>
        public static async void ShowNetworkError()
        {
            // Skips the alert whenever any popup is already open, so a burst of failing requests
            // shows at most one network message instead of stacking several.
            if (PopupNavigation.Instance.PopupStack.Any()) return;

            await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.ConnectionTimeOut,
                AppResources.NetworkIssueMessage, "Ok", false);
        }

        /// <summary>
        /// Uses the platform DisplayAlert on the current MainPage with a fixed "Error" title; as
        /// async void it returns before the user dismisses the alert.
        /// </summary>
        public static async void ShowAPIError(string error)
        {
            await Application.Current.MainPage.DisplayAlert("Error", error, "Ok");
        }

        /// <summary>
        /// Same fire-and-forget alert as ShowAPIError but with a caller-supplied title.
        /// </summary>
        public static async void ShowAlert(string title, string message)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, "Ok");
        }

        /// <summary>
        /// Unsubscribes from push notifications, clears every entry in Akavache's secure cache,
        /// then makes a fresh onboarding navigation container the root page, which drops the whole
        /// previous navigation stack.
        /// </summary>
        public static void Logout()
        {
            var pushNotificationService = FreshIOC.Container.Resolve<IPushNotificationService>();
            pushNotificationService.Unsubcribe();

            BlobCache.Secure.InvalidateAll();

            // The container is registered under the name "LOGIN_CONTAINER_NAME", which FreshMvvm
            // uses to identify this navigation service.
            var container = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<OnBoardingPageModel>(), "LOGIN_CONTAINER_NAME");
            Application.Current.MainPage =  container;
        }

        /// <summary>
        /// Picks the largest whole unit below a week by truncating: a 45-minute gap gives "45 mins
        /// ago", 5.9 hours gives "5 hours ago", 3.2 days gives "3 days ago"; anything from 7 days
        /// up falls through to a full date.
        /// </summary>
        public static string SetDurationText(DateTime dt)
        {

            var diff = DateTime.Now - dt;

            if (diff.TotalHours < 1)
                return ((int)diff.TotalMinutes) + " mins ago";

            if (diff.TotalHours < 24)
                return ((int)diff.TotalHours) + " hours ago";

            if (diff.TotalDays < 7)
                return ((int)diff.TotalDays) + " days ago";

            // Format "dd MMMM yyyy" prints a two-digit day, the full month name in the current
            // culture and a four-digit year.
            return dt.ToString("dd MMMM yyyy");
        }

        /// <summary>
        /// Replaces the application's root page, so whatever stack was shown before is discarded;
        /// isRenter true builds a tabbed container, false a single navigation stack rooted at the
        /// notification page.
        /// </summary>
        public static void SwitchHomePage(bool isRenter)
        {
            if (isRenter)
            {
                var tabbedContainer = new FreshTabbedNavigationContainer();
                
                tabbedContainer.AddTab<HomePageModel>(AppResources.Home, "ic_tab_home", null);

                tabbedContainer.AddTab<OnBoardingPageModel>(AppResources.Home, "ic_tab_appointment", null);

                // Android-only settings: tabs sit at the bottom, swiping between tabs is disabled
                // so only tab taps switch pages, and at most one neighbouring tab page is kept
                // alive off-screen.
                tabbedContainer.On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom).SetIsSwipePagingEnabled(false).SetOffscreenPageLimit(1);

                Application.Current.MainPage = tabbedContainer;
            }
            else
            {
                // The stack is registered under the name "MainContainer" for FreshMvvm's
                // navigation lookup.
                var navContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<NotificationPageModel>(), "MainContainer");
                Application.Current.MainPage = navContainer;
            }
        }
        #endregion

        #region Phone call
        /// <summary>
        /// Opens the dialler through Xamarin.Essentials' Launcher with a tel: URI; any exception,
        /// such as no handler for tel:, is caught and ignored, and as async void the caller gets no
        /// result.
        /// </summary>
        public static async void MakePhoneCall(string number)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await Launcher.OpenAsync("tel:" + number);
                    return;
                }

                // On non-iOS platforms a "+" is put in front, so the number is expected without
                // its own plus sign, e.g. "123" becomes "tel:+123"; TrimmedCountrycode produces
                // such plus-free codes.
                await Launcher.OpenAsync("tel:+" + number);
            }
            catch (Exception ex)
            {

            }

        }
        #endregion

        #region Scanner

        /// <summary>
        /// Returns null when camera permission is not granted; otherwise it opens the ZXing
        /// full-screen scanner and returns whatever Scan produces for the first decoded code.
        /// </summary>
        public static async Task<ZXing.Result> ScanQRAsync()
        {
            #region Request permissions
            var isPermissionGranted = await PermissionUtils.IsCameraPermissionGranted();
            if (!isPermissionGranted) return null;
            #endregion

            var scanner = new MobileBarcodeScanner();

            var result = await scanner.Scan();

            return result;
        }

        #endregion

        #region Map Direction

        /// <summary>
        /// Builds the navigation URL from fullAddress alone, appended without URL encoding, which
        /// is why OpenNavApp turns spaces into "+" on iOS first; any failure, including a malformed
        /// URI, ends in the outer catch.
        /// </summary>
        public static async void OpenMapsNavigation(double lat, double lng, string destination, string fullAddress, NavigationApp app)
        {
            try
            {
                var location = new Xamarin.Essentials.Location(lat, lng);

                var options = new MapLaunchOptions
                {
                    NavigationMode = NavigationMode.Bicycling,
                    Name = destination
                };

                // Waze's universal link searches for the address and, with navigate=yes, starts
                // turn-by-turn navigation to it.
                if (app == NavigationApp.Waze)
                {
                    Device.OpenUri(new Uri("https://waze.com/ul?q=" + fullAddress + "&navigate=yes"));
                }
                else if (app == NavigationApp.AppleMap)
                {
                    try
                    {
                        // Launched through Launcher instead of Device.OpenUri, and wrapped in its
                        // own try so an Apple Maps failure is absorbed here.
                        await Xamarin.Essentials.Launcher.OpenAsync("http://maps.apple.com/?daddr=" + fullAddress);
                    }
                    catch (Exception ex)
                    {
                       
                    }
                }
                else
                {
                    // Any NavigationApp value other than Waze or AppleMap lands here, so Google
                    // Maps is the fallback; daddr sets the destination address.
                    Device.OpenUri(new Uri("https://maps.google.com/?daddr=" + fullAddress));
                }
            }
            catch (Exception ex)
            {
                //No map application available to open or placemark can not be located
            }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Maps a contact type to the name of a bundled image; WeChat, YouTube, Twitter and any
        /// unlisted value get an empty string, so callers should treat "" as "no icon".
        /// </summary>
        public static string GetContactTypeIcon(ContactType type)
        {
            switch (type)
            {
                case ContactType.WhatsApp:
                    return "ic_post_whatsapp";
                case ContactType.Wechat:
                    return "";
                case ContactType.Phone:
                    return "ic_post_phone";
                case ContactType.Website:
                    return "ic_post_website";
                case ContactType.Email:
                    return "ic_post_email";
                case ContactType.YouTube:
                    return "";
                case ContactType.Instagram:
                    return "ic_post_instagram";
                case ContactType.Twitter:
                    return "";
                case ContactType.Facebook:
                    return "ic_post_facebook";
                case ContactType.Map:
                    return "ic_post_map";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Only reads the current status and never prompts the user; TPermission must be a
        /// Xamarin.Essentials permission type with a parameterless constructor so CheckStatusAsync
        /// can create it.
        /// </summary>
        public static async Task<bool> IsPermissionGrant<TPermission>()
            where TPermission : Permissions.BasePermission, new()
        {
            var permissionStatus = await Permissions.CheckStatusAsync<TPermission>();

            return permissionStatus == PermissionStatus.Granted;
        }

        /// <summary>
        /// On iOS it goes straight to RequestAsync_Fixed; elsewhere it returns true if already
        /// granted, otherwise prompts once and returns whether the prompt ended in Granted.
        /// </summary>
        public static async Task<bool> IsLocationWhenInUsePermissionGranted()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                return await RequestAsync_Fixed<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;
                    
            }
            else
            {
                var permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (permissionStatus == PermissionStatus.Granted)
                    return true;

                if (permissionStatus == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Location Permission in Phone Settings", "OK");
                    return false;
                }

                // Reached when the status is neither Granted nor the handled Denied case, so the
                // user sees the system permission prompt here.
                permissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                if (permissionStatus == PermissionStatus.Granted)
                    return true;
            }

           
            return false;
        }

        /// <summary>
        /// On iOS 14 and later it starts the request without awaiting it, then polls the status
        /// every 50 ms and returns the first value that is not Unknown; the loop has no upper
        /// bound, so it waits as long as the status stays Unknown. Older iOS and other platforms
        /// simply await RequestAsync.
        /// </summary>
        public static async Task<PermissionStatus> RequestAsync_Fixed<TPermission>()
        where TPermission : Permissions.BasePermission, new()
        {
            if (Device.RuntimePlatform == Device.iOS && DeviceInfo.Version.Major >= 14)
            {

                // Initial request
                _ = Permissions.RequestAsync<TPermission>();

                // Starts as Unknown so the polling condition can assign and test the fresh status
                // in the same expression.
                var status = PermissionStatus.Unknown;

                // Poll until we have a status
                while ((status = await Permissions.CheckStatusAsync<TPermission>()) == PermissionStatus.Unknown)
                    await Task.Delay(50);

                return status;
            }

            return await Permissions.RequestAsync<TPermission>();
        }



        /// <summary>
        /// Returns null when the feature is unsupported or disabled, permission is missing, any
        /// other exception occurs, or the platform finds no fix; callers must handle null.
        /// </summary>
        public static async Task<Xamarin.Essentials.Location> GetCurrentLocation(CancellationTokenSource cts)
        {
            try
            {
                // Medium accuracy trades precision for speed and battery, and the request gives up
                // after 10 seconds; the token comes from the CancellationTokenSource created on
                // the next line.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                cts = new CancellationTokenSource();
                var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(request, cts.Token);
                return location;
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception
                return null;
            }
            catch (FeatureNotEnabledException fneEx)
            {
                // Handle not enabled on device exception
                return null;
            }
            catch (PermissionException pEx)
            {
                // Handle permission exception
                return null;
            }
            catch (Exception ex)
            {
                // Unable to get location
                return null;
            }
        }

        /// <summary>
        /// Returns the platform's cached position without starting a new fix, so it is quick but
        /// may be old or null; all exceptions are mapped to null as in GetCurrentLocation.
        /// </summary>
        public static async Task<Xamarin.Essentials.Location> GetLastKnownLocation()
        {
            try
            {
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                return location;
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception
                return null;
            }
            catch (FeatureNotEnabledException fneEx)
            {
                // Handle not enabled on device exception
                return null;
            }
            catch (PermissionException pEx)
            {
                // Handle permission exception
                return null;
            }
            catch (Exception ex)
            {
                // Unable to get location
                return null;
            }
        }

        /// <summary>
        /// Great-circle distance between two latitude/longitude points in degrees, using the
        /// spherical law of cosines, returned in kilometres rounded to a whole number. Example:
        /// (0,0) to (0,1) gives an angle of 1°, 60 × 1.1515 × 1.609344 ≈ 111.19, so the result is
        /// 111.
        /// </summary>
        public static double CalculateDistance(double lat1, double lng1, double lat2, double lng2)
        {
            var a = (Math.PI * lat1) / 180;
            var b = (Math.PI * lat2) / 180;
            var c = lng1 - lng2;
            var e = (Math.PI * c) / 180;

            // The cosine of the central angle between the two points, computed from both latitudes
            // in radians and the longitude difference e.
            var d = Math.Sin(a) * Math.Sin(b) + Math.Cos(a) * Math.Cos(b) * Math.Cos(e);

            // Acos returns NaN for inputs just above 1, which floating-point error can produce for
            // identical points, so equal coordinates may not give exactly 0.
            d = Math.Acos(d);

            d = (d * 180) / Math.PI;

            // One degree of arc is treated as 60 nautical miles, converted to statute miles by
            // 1.1515 and then to kilometres by 1.609344.
            d = d * 60 * 1.1515 * 1.609344;

            // Math.Round uses banker's rounding here: 2.5 becomes 2 and 3.5 becomes 4.
            return Math.Round(d, 0);
        }

        /// <summary>
        /// Strips every plus sign and space, e.g. "+1 " becomes "1"; a null code throws
        /// NullReferenceException.
        /// </summary>
        public static string TrimmedCountrycode(string code)
        {
            return code.Replace("+", "").Replace(" ", "");
        }

        /// <summary>
        /// "C3" formats as currency with three decimal places in the device's current culture, so
        /// the symbol and separators change with the phone's settings; under en-US, 12.5 becomes
        /// "$12.500".
        /// </summary>
        public static string ConvertToMoneyString(decimal amount)
        {
            return amount.ToString("C3", CultureInfo.CurrentCulture);
        }


        /// <summary>
        /// Ceiling lifts any fraction to the next whole unit, e.g. 12.01 becomes 13, so the
        /// two-decimal rounding after it never changes the value.
        /// </summary>
        public static decimal RoundUpPriceAmount(decimal amount)
        {
            return Math.Round(Math.Ceiling(amount), 2);
        }

        /// <summary>
        /// Same ceiling approach for distances: 4.2 becomes 5, and the rounding after it has no
        /// effect.
        /// </summary>
        public static double RoundUpDistance(double distance)
        {
            return Math.Round(Math.Ceiling(distance), 0);
        }

        /// <summary>
        /// Two-decimal rounding with .NET's default midpoint-to-even rule: 2.345 becomes 2.34 and
        /// 2.355 becomes 2.36.
        /// </summary>
        public static decimal RoundingPriceAmount(decimal amount)
        {
            return Math.Round(amount, 2);
        }

        /// <summary>
        /// Multiplies by 12 and by 0.9, then rounds to two decimals, e.g. 10 becomes 108.00; the
        /// 0.9 literal is cast to decimal so the whole calculation stays in decimal arithmetic.
        /// </summary>
        public static decimal RoundingDayPriceAmount(decimal amount)
        {
            return Math.Round(amount * 12 * (decimal)0.9 , 2);
        }

        //Convert Month number into all day list
        //assume if is February, 2022
        //return [02/01/2022, 02/02/2022, ... , 02/28/2022]
        public static IEnumerable<DateTime> AllDatesInMonth(int year, int month)
        {
            // As an iterator, nothing runs until enumeration begins, so an invalid month or year
            // throws ArgumentOutOfRangeException from the first MoveNext, not at the call; a
            // leap-year February yields 29 values.
            int days = DateTime.DaysInMonth(year, month);
            for (int day = 1; day <= days; day++)
            {
                yield return new DateTime(year, month, day);
            }
        }

        /// <summary>
        /// Reports both Rejected and AutoCancelled as the plain text "Cancelled"; every other
        /// status, including AdminCancel, shows its enum name unchanged and untranslated.
        /// </summary>
        public static string BeautifyCarRentalRequestStatus(CarRentalRequestStatus status)
        {
            if (status == CarRentalRequestStatus.Rejected || status == CarRentalRequestStatus.AutoCancelled)
            {
                return "Cancelled";
            }
            else
            {
                return status.ToString();
            }
        }

        /// <summary>
        /// Groups fulfilment states into three localised phrases: searching, car being delivered
        /// and car delivered; any other state gives an empty string.
        /// </summary>
        public static string BeautifyTripStatus(CarRentalFulfillmentStatus status)
        {
            switch (status)
            {
                    
                case CarRentalFulfillmentStatus.Pending:
                    return AppResources.SearchingRunner;
                case CarRentalFulfillmentStatus.DasherPickingUp:
                case CarRentalFulfillmentStatus.DasherDroppingOff:
                case CarRentalFulfillmentStatus.OwnerDroppingOff:
                    return AppResources.CarBeingDelivered;
                case CarRentalFulfillmentStatus.OwnerCompleteDropOff:
                case CarRentalFulfillmentStatus.DasherCompleteDropOff:
                    return AppResources.CarBeenDelivered;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Copies the DTO into a new TripViewModel, replaces empty text with "-" or a default
        /// profile icon, works out which person to show in the dasher fields, and fills in display
        /// status, colours and a formatted rental period. A null t throws on the first property
        /// read.
        /// </summary>
        public static TripViewModel ConvertRentalDTOtoTripViewModel(RentalJobDTO t)
        {

            var result = new TripViewModel();

            result.PlateNumber = t.PlateNumber;

            result.StartTime = t.StartTime;
            result.EndTime = t.EndTime;

            result.DurationToEnd = t.DurationToEnd;

            // Address objects may be null; when they are, the matching text and coordinate fields
            // keep their defaults, and the text is replaced with "-" near the end of this method.
            if (t.CarCurrentLocationAddress != null)
            {
                result.CarCurrentLocationAddress = t.CarCurrentLocationAddress.FullAddress;
                result.CarCurrentLocationLatitude = t.CarCurrentLocationAddress.Latitude;
                result.CarCurrentLocationLongitude = t.CarCurrentLocationAddress.Longitude;
            }

            result.CarDisplayName = t.CarDisplayName;
            result.CarRentalRequestId = t.CarRentalRequestId;

            if (t.CarDeliveryAddress != null)
            {
                result.CarDeliveryAddress = t.CarDeliveryAddress.FullAddress;
                result.CarDeliveryLatitude = t.CarDeliveryAddress.Latitude;
                result.CarDeliveryLongitude = t.CarDeliveryAddress.Longitude;
            }

            // Empty or null remarks become "-" so the view always shows a placeholder instead of a
            // blank.
            result.CarDeliveryAddressRemark = string.IsNullOrEmpty(t.CarDeliveryAddressRemark) ? "-" : t.CarDeliveryAddressRemark;

            if (t.CarReturnAddress != null)
            {
                result.CarReturnAddress = t.CarReturnAddress.FullAddress;
                result.CarReturnLatitude = t.CarReturnAddress.Latitude;
                result.CarReturnLongitude = t.CarReturnAddress.Longitude;
            }

            result.CarReturnAddressRemark = string.IsNullOrEmpty(t.CarReturnAddressRemark) ? "-" : t.CarReturnAddressRemark;
            result.IsRenterDamagedPhotoCompleted = t.IsRenterDamagedPhotoCompleted;
            result.IsDasherDamagedPhotoCompleted = t.IsDasherDamagedPhotoCompleted;
            // The view model's car-info flag is filled from the DTO's pickup-photo flag; the
            // status helpers below test it together with the renter damaged-photo flag.
            result.IsRenterCarInfoPhotoCompleted = t.IsRenterPickupPhotoCompleted;
            result.IsOwnerDamagedPhotoCompleted = t.IsOwnerDamagedPhotoCompleted;

            result.IsRenterReviewed = t.IsRenterReviewed;
            result.CarDeliveryOption = t.CarDeliveryOption;
            result.CarReturnOption = t.CarReturnOption;
            result.CollectRemarks = string.IsNullOrEmpty(t.CollectRemarks) ? "-" : t.CollectRemarks;
            result.ReturnRemarks = string.IsNullOrEmpty(t.ReturnRemarks) ? "-" : t.ReturnRemarks;
            result.HostCollectRemarks = string.IsNullOrEmpty(t.HostCollectRemarks) ? "-" : t.HostCollectRemarks;
            result.HostReturnRemarks = string.IsNullOrEmpty(t.HostReturnRemarks) ? "-" : t.HostReturnRemarks;
            result.PickupMethod = t.PickupMethod;
            result.ReturnMethod = t.ReturnMethod;

            result.RentalStatus = t.RentalStatus;
            result.CarImageUrl = t.CoverPhotoUrl;
            result.QRCode = t.QRCode;
            result.CarRentalRequestStatus = t.CarRentalRequestStatus;
            // These helpers read RentalStatus, PickupMethod, ReturnMethod, the delivery and return
            // options and the photo flags from result, so all of those must already be assigned;
            // moving these calls earlier would make them work from defaults.
            result.TripDisplayStatusText = SetTripStatusText(result);
            result.TripDisplayStatusIcon = SetTripStatusIcon(result);
            result.RentalDisplayStatusText = SetHostRentalStatusText(result);
            result.RentalDisplayStatusIcon = SetHostRentalStatusIcon(result); ;
            // Decides whether the pickup-side or the return-side dasher profile is shown below.
            result.IsDeliveryToGuestTrip = SetIsDeliveryToGuest(result.RentalStatus);
            result.CarId = t.CarId;
            result.BookingMadeTime = t.BookingMadeTime;

            if (t.RenterProfile != null)
            {
                result.CustomerPhoneNumber = t.RenterProfile.PhoneNumber;
                result.CustomerName = t.RenterProfile.Name;
                result.CustomerPhotoUrl = string.IsNullOrEmpty(t.RenterProfile.PhotoUrl) ? "ic_round_profile" : t.RenterProfile.PhotoUrl;
            }



            if (t.OwnerProfile != null)
            {
                result.OwnerPhoneNumber = t.OwnerProfile.PhoneNumber;
                result.OwnerName = t.OwnerProfile.Name;
                result.NameDisplay = result.OwnerName;
                result.OwnerPhotoUrl = string.IsNullOrEmpty(t.OwnerProfile.PhotoUrl) ? "ic_round_profile" : t.OwnerProfile.PhotoUrl;
            }

            // During the delivery phase the pickup dasher is shown, and during other phases the
            // return dasher; without that profile, a DasherDelivery option gives a "-"
            // placeholder, and any other option shows the owner's details instead.
            if (result.IsDeliveryToGuestTrip)
            {
                if (t.PickupDasherProfile != null)
                {
                    result.DasherName = t.PickupDasherProfile.Name;
                    result.DasherPhoneNumber = t.PickupDasherProfile.PhoneNumber;
                    result.DasherPhotoUrl = string.IsNullOrEmpty(t.PickupDasherProfile.PhotoUrl) ? "ic_round_profile" : t.PickupDasherProfile.PhotoUrl;
                }
                else
                {
                    // The separate null test is redundant for the comparison, since a null
                    // nullable enum never equals DasherDelivery, but it makes the intent explicit.
                    if (t.CarDeliveryOption != null && t.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        result.DasherName = "-";
                        result.DasherPhoneNumber = "";
                        result.DasherPhotoUrl = "ic_round_profile";
                    }
                    else
                    {
                        result.DasherName = t.OwnerProfile?.Name;
                        result.DasherPhoneNumber = t.OwnerProfile?.PhoneNumber;
                        result.DasherPhotoUrl = string.IsNullOrEmpty(t.OwnerProfile?.PhotoUrl) ? "ic_round_profile" : t.OwnerProfile?.PhotoUrl;
                    }
                }
            }
            else
            {
                // Same fallback rules as the delivery branch, keyed on the return dasher profile
                // and CarReturnOption.
                if (t.ReturnDasherProfile != null)
                {
                    result.DasherName = t.ReturnDasherProfile.Name;
                    result.DasherPhoneNumber = t.ReturnDasherProfile.PhoneNumber;
                    result.DasherPhotoUrl = string.IsNullOrEmpty(t.ReturnDasherProfile.PhotoUrl) ? "ic_round_profile" : t.ReturnDasherProfile.PhotoUrl;
                }
                else
                {
                    if (t.CarReturnOption != null && t.CarReturnOption == CarDeliveryOption.DasherDelivery)
                    {
                        result.DasherName = "-";
                        result.DasherPhoneNumber = "";
                        result.DasherPhotoUrl = "ic_round_profile";
                    }
                    else
                    {
                        result.DasherName = t.OwnerProfile?.Name;
                        result.DasherPhoneNumber = t.OwnerProfile?.PhoneNumber;
                        result.DasherPhotoUrl = string.IsNullOrEmpty(t.OwnerProfile?.PhotoUrl) ? "ic_round_profile" : t.OwnerProfile?.PhotoUrl;
                    }
                }

            }

            //self handover
            if (t.PickupMethod == CarPickupMethod.SelfPickup && t.CarCurrentLocationAddress != null)
            {

                // For self pickup, the car's current location replaces any delivery address set
                // earlier, coordinates included.
                result.CarDeliveryAddress = t.CarCurrentLocationAddress.FullAddress;
                result.CarDeliveryLongitude = t.CarCurrentLocationAddress.Longitude;
                result.CarDeliveryLatitude = t.CarCurrentLocationAddress.Latitude;

            }
            // Likewise, a self return overwrites the return address with the car's current
            // location.
            if (t.ReturnMethod == CarPickupMethod.SelfPickup && t.CarCurrentLocationAddress != null)
            {

                result.CarReturnAddress = t.CarCurrentLocationAddress.FullAddress;
                result.CarReturnLongitude = t.CarCurrentLocationAddress.Longitude;
                result.CarReturnLatitude = t.CarCurrentLocationAddress.Latitude;

            }


            // Applied after the self-pickup overrides, so "-" appears only when no address came
            // from either source.
            result.CarDeliveryAddress = string.IsNullOrEmpty(result.CarDeliveryAddress) ? "-" : result.CarDeliveryAddress;
            result.CarReturnAddress = string.IsNullOrEmpty(result.CarReturnAddress) ? "-" : result.CarReturnAddress;

            // The trip badge text, background colour and text colour all derive from the request
            // status, not the rental status used for the display icons.
            result.TripStatus = BeautifyCarRentalRequestStatus(t.CarRentalRequestStatus);
            result.TripStatusColor = GetRentalStatusColor(t.CarRentalRequestStatus);
            result.TripStatusTextColor = GetStatusTextColor(t.CarRentalRequestStatus);

           // Each end is shown as a two-digit day, an abbreviated month and a 12-hour time with
           // AM/PM marker, all in the current culture, joined by " - ".
           result.CarRentalPeriod = t.StartTime.ToString(@"dd MMM, hh:mmtt") + " - " + t.EndTime.ToString(@"dd MMM, hh:mmtt");

            result.TravelPackages = t.TravelPackage;

            // Final guard: a null owner name picked up in a fallback branch also becomes "-".
            result.DasherName = string.IsNullOrEmpty(result.DasherName) ? "-" : result.DasherName;

            return result;

        }

        /// <summary>
        /// True for the statuses listed in the first group, where the car is still heading to the
        /// guest; the return-phase statuses and every unlisted status, such as NotFound, NoDasher
        /// and DasherDepartedToGuest, give false.
        /// </summary>
        private static bool SetIsDeliveryToGuest(RentalStatus rentalStatus)
        {
            switch (rentalStatus)
            {
                case RentalStatus.New:
                case RentalStatus.DasherFound:
                case RentalStatus.DasherDepartedToHost:
                case RentalStatus.HostDeparted:
                case RentalStatus.HostDropOffQRScanned:
                case RentalStatus.HostUploadedDropOffPhoto:
                case RentalStatus.DasherStartDelivering:
                case RentalStatus.DasherDropOffQRScanned:
                case RentalStatus.DasherUploadedDropOffPhoto:
                    return true;
                case RentalStatus.RentalSessionStart:
                case RentalStatus.RentalSessionEnd:
                case RentalStatus.DasherStartReturning:
                case RentalStatus.GuestDropOffQRScanned:
                case RentalStatus.GuestUploadedDropOffPhoto:
                case RentalStatus.Completed:
                case RentalStatus.DasherReturnDropOffQRScanned:
                case RentalStatus.DasherReturnUploadedDropOffPhoto:
                    return false;
                // Makes any status not named above count as not in delivery.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps the rental status to a localised line of text, with some states refined by pickup
        /// method, delivery option or photo flags; unlisted statuses give AppResources.Unknown.
        /// </summary>
        public static string SetTripStatusText(TripViewModel vm)
        {
            switch (vm.RentalStatus)
            {
                case RentalStatus.NotFound:
                    {
                        // Before a rental record exists, delivered trips read as pending, while
                        // self-pickup trips show the request status enum name instead.
                        if (vm.PickupMethod != CarPickupMethod.SelfPickup)
                        {
                            return AppResources.Pending;
                        }
                        else
                        {
                            return vm.CarRentalRequestStatus.ToString();
                        }
                    
                    }
                    
                case RentalStatus.New:
                    return AppResources.BookingConfirmed;
                case RentalStatus.DasherFound:
                    return AppResources.BookingConfirmed;
                case RentalStatus.DasherDepartedToHost:
                    return AppResources.RunnerDeliveringToYou;
                case RentalStatus.HostDeparted:
                    return AppResources.RunnerDeliveringToYou;
                case RentalStatus.HostDropOffQRScanned:

                    // With dasher delivery this state always asks for photos; otherwise the
                    // session counts as started only after both the renter damaged-photo and
                    // car-info-photo flags are set.
                    if (vm.CarDeliveryOption != null && vm.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        return AppResources.UploadPhotos;
                    }
                    else
                    {
                        if (vm.IsRenterDamagedPhotoCompleted && vm.IsRenterCarInfoPhotoCompleted)
                        {
                            return AppResources.RentingSessionStart;
                        }

                        return AppResources.UploadPhotos;
                    }

                case RentalStatus.HostUploadedDropOffPhoto:
                    // Self pickup is checked before the delivery option, so a self-pickup trip
                    // shows "dropped off" even if CarDeliveryOption is DasherDelivery.
                    if (vm.PickupMethod == CarPickupMethod.SelfPickup)
                    {
                        return AppResources.RunnerDroppedOff;
                    }
                    else if (vm.CarDeliveryOption != null && vm.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        return AppResources.RunnerDeliveringToYou;
                    }
                    else
                    {
                        return AppResources.RunnerDroppedOff;
                    }

                case RentalStatus.DasherStartDelivering:
                    return AppResources.RunnerDeliveringToYou;
                case RentalStatus.DasherDropOffQRScanned:
                    return AppResources.UploadPhotos;
                case RentalStatus.DasherUploadedDropOffPhoto:
                    return AppResources.DroppedOffCar;
                case RentalStatus.RentalSessionStart:
                    return AppResources.RentingSessionStart;
                case RentalStatus.RentalSessionEnd:
                    return AppResources.GoDropOffPoint;
                case RentalStatus.DasherDepartedToGuest:
                    return AppResources.RunnerComeCollectCar;
                case RentalStatus.DasherStartReturning:
                    return AppResources.RunnerReturning;
                case RentalStatus.GuestDropOffQRScanned:
                    return AppResources.UploadPhotos;
                case RentalStatus.GuestUploadedDropOffPhoto:
                    return AppResources.DroppedOffCar;
                case RentalStatus.Completed:
                    return AppResources.Completed;
                case RentalStatus.NoDasher:
                    return AppResources.NoRunner;
                case RentalStatus.DasherReturnDropOffQRScanned:
                    return AppResources.DroppedOffCar;
                case RentalStatus.DasherReturnUploadedDropOffPhoto:
                    return AppResources.DroppedOffCar;
                default:
                    return AppResources.Unknown;
            }
        }

        /// <summary>
        /// Icon counterpart to SetTripStatusText, with the same branching for HostDropOffQRScanned
        /// and HostUploadedDropOffPhoto so text and icon change together; returns the name of a
        /// bundled image.
        /// </summary>
        public static string SetTripStatusIcon(TripViewModel vm)
        {
            switch (vm.RentalStatus)
            {
                case RentalStatus.NotFound:
                    return "ic_await_approval";
                case RentalStatus.New:
                    return "ic_trip_accept_booking";
                case RentalStatus.DasherFound:
                    return "ic_trip_accept_booking";
                case RentalStatus.DasherDepartedToHost:
                    return "ic_delivering_car";
                case RentalStatus.HostDeparted:
                    return "ic_delivering_car";
                case RentalStatus.HostDropOffQRScanned:

                    if (vm.CarDeliveryOption != null && vm.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        return "ic_trip_upload_photos";
                    }
                    else
                    {
                        if (vm.IsRenterDamagedPhotoCompleted && vm.IsRenterCarInfoPhotoCompleted)
                        {
                            return "ic_trip_rental_start";
                        }

                        return "ic_trip_upload_photos";
                    }

                case RentalStatus.HostUploadedDropOffPhoto:
                    if (vm.PickupMethod == CarPickupMethod.SelfPickup)
                    {
                        return "ic_trip_rental_start";
                    }
                    else if (vm.CarDeliveryOption != null && vm.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        return "ic_delivering_car";
                    }
                    else
                    {
                        return "ic_dropoff_car";
                    }

                case RentalStatus.DasherStartDelivering:
                    return "ic_delivering_car";
                case RentalStatus.DasherDropOffQRScanned:
                    return "ic_trip_upload_photos";
                case RentalStatus.DasherUploadedDropOffPhoto:
                    return "ic_dropoff_car";
                case RentalStatus.RentalSessionStart:
                    return "ic_trip_rental_start";
                case RentalStatus.RentalSessionEnd:
                    return "ic_trip_dropoff_point";
                case RentalStatus.DasherDepartedToGuest:
                    return "ic_runner_collect_car";
                case RentalStatus.DasherStartReturning:
                    return "ic_trip_returning_car";
                case RentalStatus.GuestDropOffQRScanned:
                    return "ic_trip_upload_photos";
                case RentalStatus.GuestUploadedDropOffPhoto:
                    return "ic_dropoff_car";
                case RentalStatus.Completed:
                    return "ic_red_guest_delivered";
                case RentalStatus.NoDasher:
                    return "no_dasher";
                case RentalStatus.DasherReturnDropOffQRScanned:
                    return "ic_dropoff_car";
                case RentalStatus.DasherReturnUploadedDropOffPhoto:
                    return "ic_dropoff_car";
                // Unknown statuses share the Completed icon here, while SetTripStatusText shows
                // "Unknown" for them.
                default:
                    return "ic_red_guest_delivered";
            }
        }

        /// <summary>
        /// Reads the embedded privacy policy text from the assembly's manifest resources; the
        /// resource name must match the embedded file's namespace path exactly, or
        /// GetManifestResourceStream returns null and the StreamReader constructor throws.
        /// </summary>
        public static string GetPrivacyPolicy()
        {
            Assembly assembly;
            // The calling assembly, not this one, is searched, so the method finds the file only
            // when called from the assembly that embeds it.
            assembly = Assembly.GetCallingAssembly();
            using (var stream = new StreamReader(assembly.GetManifestResourceStream("LorbeTra.Mobile.Resources.StaticData.privacy_policy.txt")))
                return stream.ReadToEnd();
        }

        /// <summary>
        /// Counterpart of SetTripStatusText for the host-side view, refined by pickup and return
        /// methods, delivery options and the owner damaged-photo flag; unlisted statuses give
        /// AppResources.Unknown.
        /// </summary>
        public static string SetHostRentalStatusText(TripViewModel vm)
        {
            switch (vm.RentalStatus)
            {
                case RentalStatus.NotFound:
                    return AppResources.Pending;
                case RentalStatus.New:
                    // For a new rental, self pickup is tested first, then dasher delivery; when
                    // neither applies, the host is sent to the drop-off point.
                    if (vm.PickupMethod == CarPickupMethod.SelfPickup)
                    {
                        return AppResources.PleaseReadyCar;

                    }
                    else if (vm.CarDeliveryOption != null && vm.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        return AppResources.FindingYouRunner;
                    }
                    else
                    {
                        return AppResources.GoDropOffPoint;
                    }
                case RentalStatus.DasherFound:
                    return AppResources.RunnerFound;
                case RentalStatus.DasherDepartedToHost:
                    return AppResources.RunnerIsComing;
                case RentalStatus.DasherDepartedToGuest:
                    return AppResources.RunnerGoingPickupCar;
                case RentalStatus.HostDeparted:
                    return AppResources.DeliveringGuest;
                case RentalStatus.HostDropOffQRScanned:
                    return AppResources.UploadPhotos;
                case RentalStatus.HostUploadedDropOffPhoto:
                    
                    return AppResources.GuestRunnerUploadPhoto;
                case RentalStatus.DasherStartDelivering:
                    return AppResources.RunnerDeliveringToGuest;
                case RentalStatus.DasherDropOffQRScanned:
                    return AppResources.RunnerUploadedPhoto;
                case RentalStatus.DasherUploadedDropOffPhoto:
                    return AppResources.RunnerDroppingOff;
                case RentalStatus.RentalSessionStart:
                    return AppResources.YourCarBeingRented;
                case RentalStatus.RentalSessionEnd:
                    
                    // Return handling mirrors the New case: a self return, then a dasher
                    // collection, then meeting the guest at the pickup point.
                    if(vm.ReturnMethod == CarPickupMethod.SelfPickup)
                    {
                        return AppResources.GuestReturningCar;
                    }
                    else if(vm.CarReturnOption != null && vm.CarReturnOption == CarDeliveryOption.DasherDelivery)
                    {
                        return AppResources.RunnerGoingCollectCar;

                    }
                    else
                    {
                        return AppResources.MeetGuestPickupPoint;

                    }

                case RentalStatus.DasherStartReturning:
                    return AppResources.RunnerReturningToYou;
                case RentalStatus.GuestDropOffQRScanned:
                    // In each of these four return-phase states, text waiting on the guest or
                    // runner appears once the owner damaged-photo flag is set; before that the
                    // host is asked to upload photos.
                    if (vm.IsOwnerDamagedPhotoCompleted)
                    {
                        return AppResources.GuestRunnerUploadPhoto;
                    }
                    else
                    {
                        return AppResources.UploadPhotos;
                    }
                case RentalStatus.GuestUploadedDropOffPhoto:
                    if (vm.IsOwnerDamagedPhotoCompleted)
                    {
                        return AppResources.GuestRunnerUploadPhoto;
                    }
                    else
                    {
                        return AppResources.UploadPhotos;
                    }
                case RentalStatus.Completed:
                    return AppResources.Completed;
                case RentalStatus.NoDasher:
                    return AppResources.NoRunner;
                case RentalStatus.DasherReturnDropOffQRScanned:
                    if (vm.IsOwnerDamagedPhotoCompleted)
                    {
                        return AppResources.GuestRunnerUploadPhoto;
                    }
                    else
                    {
                        return AppResources.UploadPhotos;
                    }
                case RentalStatus.DasherReturnUploadedDropOffPhoto:
                    if (vm.IsOwnerDamagedPhotoCompleted)
                    {
                        return AppResources.GuestRunnerUploadPhoto;
                    }
                    else
                    {
                        return AppResources.UploadPhotos;
                    }
                default:
                    return AppResources.Unknown;
            }
        }

        /// <summary>
        /// Icon counterpart to SetHostRentalStatusText; for guest drop-off states it checks the
        /// renter photo flags, and for dasher return states the dasher damaged-photo flag, while
        /// the text method checks the owner flag, so icon and text can change at different moments.
        /// </summary>
        public static string SetHostRentalStatusIcon(TripViewModel vm)
        {
            switch (vm.RentalStatus)
            {
                case RentalStatus.NotFound:
                    return "ic_await_approval";
                case RentalStatus.New:
                    if (vm.PickupMethod == CarPickupMethod.SelfPickup)
                    {
                        return "ic_ready_car";

                    }
                    else if (vm.CarDeliveryOption != null && vm.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        return "ic_find_runner";
                    }
                    else
                    {
                        return "ic_dropoff_point";
                    }
                case RentalStatus.DasherFound:
                    return "ic_runner_found";
                case RentalStatus.DasherDepartedToHost:
                    return "ic_runner_collect_car";
                case RentalStatus.DasherDepartedToGuest:
                    return "ic_runner_collect_car";
                case RentalStatus.HostDeparted:
                    return "ic_delivering_car";
                case RentalStatus.HostDropOffQRScanned:
                    return "ic_upload_photos";
                case RentalStatus.HostUploadedDropOffPhoto:

                    return "ic_uploading_photos";
                case RentalStatus.DasherStartDelivering:
                    return "ic_delivering_car";
                case RentalStatus.DasherDropOffQRScanned:
                    return "ic_uploading_photos";
                case RentalStatus.DasherUploadedDropOffPhoto:
                    return "ic_dropoff_car";
                case RentalStatus.RentalSessionStart:
                    return "ic_rental_start";
                case RentalStatus.RentalSessionEnd:
                    if (vm.ReturnMethod == CarPickupMethod.SelfPickup)
                    {
                        return "ic_returning_car";
                    }
                    else if (vm.CarReturnOption != null && vm.CarReturnOption == CarDeliveryOption.DasherDelivery)
                    {
                        return "ic_returning_car";
                    }
                    else
                    {
                        return "ic_dropoff_point";
                    }
                case RentalStatus.DasherStartReturning:
                    return "ic_returning_car";
                case RentalStatus.GuestDropOffQRScanned:

                    // Shows the "uploading" icon once both renter photo flags are set, and the
                    // "upload" prompt icon otherwise.
                    if (vm.IsRenterDamagedPhotoCompleted && vm.IsRenterCarInfoPhotoCompleted)
                    {
                        return "ic_uploading_photos";
                    }
                    else
                    {
                        return "ic_upload_photos";
                    }

                case RentalStatus.GuestUploadedDropOffPhoto:

                    if (vm.IsRenterDamagedPhotoCompleted && vm.IsRenterCarInfoPhotoCompleted)
                    {
                        return "ic_uploading_photos";
                    }
                    else
                    {
                        return "ic_upload_photos";
                    }
                case RentalStatus.Completed:
                    return "ic_rental_delivering";
                case RentalStatus.NoDasher:
                    return "ic_no_dasher";
                case RentalStatus.DasherReturnDropOffQRScanned:
                    // Dasher return states switch icons on the dasher damaged-photo flag alone.
                    if (vm.IsDasherDamagedPhotoCompleted)
                    {
                        return "ic_uploading_photos";
                    }
                    else
                    {
                        return "ic_upload_photos";
                    }
                case RentalStatus.DasherReturnUploadedDropOffPhoto:
                    if (vm.IsDasherDamagedPhotoCompleted)
                    {
                        return "ic_uploading_photos";
                    }
                    else
                    {
                        return "ic_upload_photos";
                    }
                default:
                    return "ic_rental_delivering";
            }
        }

       
        /// <summary>
        /// Badge background by request status: Pending and unlisted values share one colour,
        /// Accepted and Completed share another, and the three cancelled states share a third.
        /// </summary>
        public static Color GetRentalStatusColor(CarRentalRequestStatus status)
        {
            switch (status)
            {
                case CarRentalRequestStatus.Pending:
                    return Color.FromHex("#FFD500");
                case CarRentalRequestStatus.Accepted:
                    return Color.FromHex("#00E371");
                case CarRentalRequestStatus.Rejected:
                case CarRentalRequestStatus.AutoCancelled:
                case CarRentalRequestStatus.AdminCancel:
                    return Color.FromHex("#FF5454");
                case CarRentalRequestStatus.Completed:
                    return Color.FromHex("#00E371");
                default:
                    return Color.FromHex("#FFD500");

            }
        }

        /// <summary>
        /// Pending and unlisted statuses use the theme's primary text colour; every decided status
        /// uses the primary background colour, read from application resources on each call.
        /// </summary>
        public static Color GetStatusTextColor(CarRentalRequestStatus status)
        {
            switch (status)
            {
                case CarRentalRequestStatus.Pending:
                    return GetPrimaryTextColor();
                case CarRentalRequestStatus.Accepted:
                case CarRentalRequestStatus.Rejected:
                case CarRentalRequestStatus.AutoCancelled:
                case CarRentalRequestStatus.AdminCancel:
                case CarRentalRequestStatus.Completed:
                    return GetPrimaryBackgroundColor();
                default:
                    return GetPrimaryTextColor();
            }
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change it freely; each entry pairs a
        /// logo image name, a display name and the iPay88PaymentIdEnum value for that bank.
        /// </summary>
        public static List<BankViewModel> GetAllBankViewModel()
        {
            return new List<BankViewModel>(){
                new BankViewModel {
                    Logo = "ic_standard_chartered",
                    Name = "Standard Chartered",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.StandardCharteredBank
                },
                  new BankViewModel {
                    Logo = "ic_alliance",
                    Name = "Alliance Bank",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.AllicanceOnline,
                },
                new BankViewModel {
                    Logo = "ic_ambank",
                    Name = "Ambank",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.AmOnline,
                },
                new BankViewModel {
                    Logo = "ic_bank_islam",
                    Name = "Bank Islam",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.BankIslam,
                },
                new BankViewModel {
                    Logo = "ic_bank_mualamat",
                    Name = "Bank Mualamat",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.BankMuamalat,
                },
                new BankViewModel {
                    Logo = "ic_bank_rakyat",
                    Name = "Bank Rakyat",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.BankRakyatInternetBanking,
                },
                new BankViewModel {
                    Logo = "ic_bsn",
                    Name = "BSN",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.BSNOnline,
                },
                 new BankViewModel {
                      Logo = "ic_cimb",
                      Name = "CIMB Clicks",
                      iPay88PaymentIdEnum = iPay88PaymentIdEnum.CIMBClick,
                },
                new BankViewModel {
                    Logo = "ic_hong_leong",
                    Name = "Hong Leong Connect",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.HongLeongOnline,
                },
                new BankViewModel {
                    Logo = "ic_hsbc",
                    Name = "HSBC",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.HSBCOnlineBanking,
                },
                new BankViewModel {
                    Logo = "ic_maybank",
                    Name = "Maybank",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.Maybank2U,
                },
                new BankViewModel {
                   Logo = "ic_ocbc",
                   Name = "OCBC Bank",
                   iPay88PaymentIdEnum = iPay88PaymentIdEnum.OCBC,
                },
                new BankViewModel {
                    Logo = "ic_pb_bank",
                    Name = "Public Bank",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.PublicBankOnline,
                },
                new BankViewModel {
                    Logo = "ic_rhb",
                    Name = "RHB Now",
                    iPay88PaymentIdEnum = iPay88PaymentIdEnum.RHBOnline,
                },
               
            };
        }

        /// <summary>
        /// Offers Google Map and Waze everywhere and adds Apple Map only on iOS; returns the string
        /// that the selection popup produces for the user's choice.
        /// </summary>
        public static async Task<string> ChooseNavApp()
        {
            var selections = new List<SelectionModel>();
            selections.Add(new SelectionModel { Value = "Google Map" });
            selections.Add(new SelectionModel { Value = "Waze" });


            if (Device.RuntimePlatform == Device.iOS)
            {
                selections.Add(new SelectionModel { Value = "Apple Map" });
            }

            

            // The returned label is meant for OpenNavApp, which matches it case-insensitively
            // against these same three labels.
            return await PopupUtils.ShowSelectListPopupAsync(selections, AppResources.ChooseOne);
        }

        /// <summary>
        /// Does nothing for a null or empty app; otherwise it dispatches on the lowercased label,
        /// and an unrecognised label also does nothing.
        /// </summary>
        public static async void OpenNavApp(double lat, double lng, string address, string app)
        {

            if (String.IsNullOrEmpty(app))
            {
                return;
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS, spaces become "+" so the address can sit in the map URL's query; a null
                // address throws here on iOS.
                address = address.Replace(" ", "+");
            }

            // These labels must stay in step with the values added in ChooseNavApp, or a choice
            // will silently do nothing.
            if (app.ToLower() == "waze")
            {
                Utils.OpenMapsNavigation(lat, lng,"", address,NavigationApp.Waze);
            }
            else if (app.ToLower() == "google map")
            {
                Utils.OpenMapsNavigation(lat, lng, "", address, NavigationApp.GoogleMap);
            }else if(app.ToLower() == "apple map")
            {
                Utils.OpenMapsNavigation(lat, lng, "", address, NavigationApp.AppleMap);
            }

        }

        /// <summary>
        /// Opens a wa.me chat link for the help number in the system's preferred browser; any
        /// failure is caught and ignored, so callers get no error signal.
        /// </summary>
        public static async Task ContactHelpCenterAsync()
        {
            try
            {
                // wa.me expects digits only, so spaces and hyphens from the stored constant are
                // removed before the number is added to the URL.
                string number = Constants.HELP_WHATSAPP.Replace(" ", "").Replace("-", "");

                await Browser.OpenAsync(new Uri("https://wa.me/" + number), BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

    }

}
