/*
 * Wraps Xamarin.Essentials permission checks and requests so callers get a plain true or false for
 * photo, camera, storage and location access. Each Is...Granted method branches on the platform.
 * On iOS it asks at once through RequestAsync_Fixed. Elsewhere it reads the current status first
 * and prompts only when access is not already granted. RequestAsync_Fixed is the shared request
 * path: on iOS 14 or later it starts the request and then polls the status instead of awaiting the
 * request. Denials can raise an alert through PopupUtils, and CustomizeLocationPermissionGrant
 * offers to open the app settings through an IAppSettingsHelper from DependencyService.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using LorbeTra.Mobile.Page.PopupPages;
using System.Threading;
using System.Runtime.CompilerServices;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using System.Timers;
using Xamarin.Essentials;
using Timer = System.Timers.Timer;
using Permissions = Xamarin.Essentials.Permissions;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;
using DevicePlatform = Xamarin.Essentials.DevicePlatform;

namespace LorbeTra.Mobile.Utilities
{
    public static class PermissionUtils
    {
        /// <summary>
        /// Returns true only when photo access ends up Granted, and false for every other status.
        /// The camera, storage and location methods below follow the same steps with their own
        /// permission type and alert text.
        /// </summary>
        public static async Task<bool> IsPhotoAccessPermissionGranted()
        {
            // On iOS no status check comes first, so the result of RequestAsync_Fixed alone
            // decides the answer.
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var resultRequest = await RequestAsync_Fixed<Permissions.Photos>();
                return resultRequest == PermissionStatus.Granted;
            }
            else
            {
                // Reading the status first means that when access is already Granted, true is
                // returned and RequestAsync is never called, so no prompt appears.
                var result = await Permissions.CheckStatusAsync<Permissions.Photos>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                else if (result == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // When the status is Denied and the device reports iOS, an alert asking the
                    // user to enable access is shown and false is returned without asking again.
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                        LorbeTra.Mobile.Resources.Language.AppResources.EnablePhotoAccess, "Ok");
                    return false;
                }
                // Any status other than Granted reaches this line, so the user is asked, and only
                // a Granted answer returns true.
                result = await Permissions.RequestAsync<Permissions.Photos>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// Same flow as the photo check, applied to the camera permission and its alert text.
        /// </summary>
        public static async Task<bool> IsCameraPermissionGranted()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var resultRequest = await RequestAsync_Fixed<Permissions.Camera>();
                return resultRequest == PermissionStatus.Granted;
            }
            else
            {
                var result = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                else if (result == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                        LorbeTra.Mobile.Resources.Language.AppResources.EnableCameraPermission, "Ok");
                    return false;
                }
                result = await Permissions.RequestAsync<Permissions.Camera>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same flow as the photo check, applied to reading storage.
        /// </summary>
        public static async Task<bool> IsReadStoragePermissionGranted()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var resultRequest = await RequestAsync_Fixed<Permissions.StorageRead>();
                return resultRequest == PermissionStatus.Granted;
            }
            else
            {
                var result = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                else if (result == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                        LorbeTra.Mobile.Resources.Language.AppResources.EnableStoragePermission, "Ok");
                    return false;
                }
                result = await Permissions.RequestAsync<Permissions.StorageRead>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// Only reads the current status and never shows a system prompt, so it returns false for
        /// any status other than Granted.
        /// </summary>
        public static async Task<bool> IsPermissionGrant<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<TPermission>();
            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// Same flow as the photo check, applied to writing storage, and it reuses the storage
        /// alert text.
        /// </summary>
        public static async Task<bool> IsWriteStoragePermissionGranted()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var resultRequest = await RequestAsync_Fixed<Permissions.StorageWrite>();
                return resultRequest == PermissionStatus.Granted;
            }
            else
            {
                var result = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                else if (result == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                        LorbeTra.Mobile.Resources.Language.AppResources.EnableStoragePermission, "Ok");
                    return false;
                }
                result = await Permissions.RequestAsync<Permissions.StorageWrite>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same flow as the photo check, applied to background location, and it shares its alert
        /// text with the when-in-use check.
        /// </summary>
        public static async Task<bool> IsLocationAlwaysPermissionGranted()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var resultRequest = await RequestAsync_Fixed<Permissions.LocationAlways>();
                return resultRequest == PermissionStatus.Granted;
            }
            else
            {
                var result = await Permissions.CheckStatusAsync<Permissions.LocationAlways>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                else if (result == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                        LorbeTra.Mobile.Resources.Language.AppResources.EnableLocationPermission, "Ok");
                    return false;
                }
                result = await Permissions.RequestAsync<Permissions.LocationAlways>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same flow as the photo check, applied to location access while the app is in use.
        /// </summary>
        public static async Task<bool> IsLocationWhenInUsePermissionGranted()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                var resultRequest = await RequestAsync_Fixed<Permissions.LocationWhenInUse>();
                return resultRequest == PermissionStatus.Granted;
            }
            else
            {
                var result = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                else if (result == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                        LorbeTra.Mobile.Resources.Language.AppResources.EnableLocationPermission, "OK");
                    return false;
                }

                result = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                if (result == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Requests TPermission and returns the raw PermissionStatus rather than a bool, so each
        /// caller decides what counts as success.
        /// </summary>
        public static async Task<PermissionStatus> RequestAsync_Fixed<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            // Version.Major picks the branch: iOS 14.5 has Major 14 and takes the polling path,
            // while iOS 13.x awaits RequestAsync directly.
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS" && DeviceInfo.Version.Major >= 14)
            {
                // Workaround bug
                _ = Permissions.RequestAsync<TPermission>();
                // The request task is discarded, so the answer comes from polling instead. Every
                // 50 ms CheckStatusAsync is read again while it returns Unknown, and the first
                // value that is not Unknown is returned.
                PermissionStatus resultAskIOS14;
                while ((resultAskIOS14 = await Permissions.CheckStatusAsync<TPermission>()) == PermissionStatus.Unknown)
                {
                    await Task.Delay(50);
                }
                return resultAskIOS14;
            }
            else
            {
                // Outside the iOS 14+ case the request is awaited directly and its status is
                // passed through unchanged.
                var resultRequest = await Permissions.RequestAsync<TPermission>();
                return resultRequest;
            }
        }

        /// <summary>
        /// Returns false only when the when-in-use location status is Denied. Every other status,
        /// including Unknown, counts as success and returns true.
        /// </summary>
        public static async Task<bool> CustomizeLocationPermissionGrant()
        {
            var result = PermissionStatus.Unknown;
            // iOS requests the permission, which may prompt the user, while other platforms only
            // read the status, so on them this method never shows the system prompt.
            if (Device.RuntimePlatform == "iOS")
            {
                result = await RequestAsync_Fixed<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            }
            else
            {
                result = await Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            }
            if (result == PermissionStatus.Denied)
            {
                // DisplayAlert resolves true when the GoToSettings button is pressed, and only
                // then are the app settings opened. False is returned whichever button is chosen,
                // so a later call is needed to see any changed setting.
                if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(LorbeTra.Mobile.Resources.Language.AppResources.Alert,
                    LorbeTra.Mobile.Resources.Language.AppResources.LocationAccessPermission,
                    LorbeTra.Mobile.Resources.Language.AppResources.GoToSettings,
                    LorbeTra.Mobile.Resources.Language.AppResources.No))
                {
                    DependencyService.Get<IAppSettingsHelper>().OpenAppSettings();
                }
                return false;
            }
            return true;
        }
    }
}
