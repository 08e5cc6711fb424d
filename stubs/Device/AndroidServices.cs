// Stands in for the Android part's platform services (002_LorbeTraMobileDroid/src/Services): toast, status bar,
// brightness, orientation, app settings and closing the app, acting on this device's screen and state.
using System;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;

namespace LorbeTra.Device
{
    /// <summary>What the app has set on the phone through its platform services.</summary>
    public sealed class PhoneState
    {
        public bool StatusBarVisible { get; internal set; } = true;

        /// <summary>The system brightness setting, 0 to 255.</summary>
        public int SystemBrightness { get; internal set; } = 128;

        /// <summary>The app window's own brightness, 0 to 1; negative follows the system setting.</summary>
        public float WindowBrightness { get; internal set; } = -1;

        public string Orientation { get; internal set; } = "Portrait";

        public bool Closed { get; internal set; }
    }

    public sealed class ToastMessageService : IToastMessage
    {
        readonly Notices notices;

        public ToastMessageService(Notices notices)
        {
            this.notices = notices;
        }

        /// <summary>
        /// This only records a notice and shows nothing on screen; the long and short toasts give
        /// the same record, unlike Android, which shows a toast for a longer or shorter time.
        /// </summary>
        public void ShowLongToast(string message)
        {
            notices.Add("toast: " + message);
        }

        public void ShowShortToast(string message)
        {
            notices.Add("toast: " + message);
        }
    }

    public sealed class StatusBarService : IStatusBar
    {
        readonly PhoneState phone;

        public StatusBarService(PhoneState phone)
        {
            this.phone = phone;
        }

        public void HideStatusBar()
        {
            phone.StatusBarVisible = false;
        }

        public void ShowStatusBar()
        {
            phone.StatusBarVisible = true;
        }
    }

    public sealed class BrightnessService : IBrightnessService
    {
        readonly PhoneState phone;

        public BrightnessService(PhoneState phone)
        {
            this.phone = phone;
        }

        public float GetBrightness()
        {
            return phone.SystemBrightness;
        }

        public void SetBrightness(float factor)
        {
            phone.WindowBrightness = Math.Min(factor, 1);
        }
    }

    public sealed class OrientationService : IOrientationService
    {
        readonly PhoneState phone;

        public OrientationService(PhoneState phone)
        {
            this.phone = phone;
        }

        public void Landscape()
        {
            phone.Orientation = "Landscape";
        }

        public void Portrait()
        {
            phone.Orientation = "Portrait";
        }

        public void FullUser()
        {
            phone.Orientation = "FullUser";
        }
    }

    public sealed class AppSettingsService : IAppSettingsHelper
    {
        readonly Notices notices;

        public AppSettingsService(Notices notices)
        {
            this.notices = notices;
        }

        /// <summary>
        /// This only records a notice, while Android starts the app's settings screen.
        /// </summary>
        public void OpenAppSettings()
        {
            notices.Add("opened: app settings of com.lorbetra.mobile");
        }
    }

    public sealed class CloseApplicationService : ICloseApplication
    {
        readonly Notices notices;
        readonly PhoneState phone;

        public CloseApplicationService(Notices notices, PhoneState phone)
        {
            this.notices = notices;
            this.phone = phone;
        }

        public void closeApplication()
        {
            phone.Closed = true;
            notices.Add("app closed");
        }
    }
}
