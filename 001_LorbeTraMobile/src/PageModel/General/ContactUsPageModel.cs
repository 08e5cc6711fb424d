/*
 * Backs a contact screen whose three commands open an email draft, the phone dialer and a WhatsApp
 * chat, each built from a string property. The strings are assigned in ViewIsAppearing, so they
 * stay null until the view first appears, and the commands read whatever value is current when
 * they run. Each command wraps an async method that catches its own exceptions, so a failed launch
 * leaves the screen as it was.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.PageModel.General
{
    /// <summary>
    /// Gets RaisePropertyChanged and the ViewIsAppearing hook from BasePageModel.
    /// </summary>
    public class ContactUsPageModel : BasePageModel
    {
        public ICommand EmaiCommand
        {
            get { return _emaiCommand; }
            set
            {
                // Equal values return early, so bindings are notified only on a real change; for
                // commands this compares references.
                if (Equals(_emaiCommand, value))
                {
                    return;
                }

                _emaiCommand = value;
                RaisePropertyChanged(nameof(EmaiCommand));
            }
        }

        private ICommand _emaiCommand;

        public ICommand CallCommand
        {
            get { return _callCommand; }
            set
            {
                if (Equals(_callCommand, value))
                {
                    return;
                }

                _callCommand = value;
                RaisePropertyChanged(nameof(CallCommand));
            }
        }

        private ICommand _callCommand;

        public ICommand WhatsappCommand
        {
            get { return _whatsappCommand; }
            set
            {
                if (Equals(_whatsappCommand, value))
                {
                    return;
                }

                _whatsappCommand = value;
                RaisePropertyChanged(nameof(WhatsappCommand));
            }
        }

        private ICommand _whatsappCommand;

        public String Email
        {
            get { return _email; }
            set
            {
                // The comparison is ordinal, so a value that differs only in letter case still
                // counts as a change and raises a notification.
                if (String.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        private String _email;

        public String PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (String.Equals(_phoneNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _phoneNumber = value;
                RaisePropertyChanged(nameof(PhoneNumber));
            }
        }

        private String _phoneNumber;

        public String WhatsappLink
        {
            get { return _whatsappLink; }
            set
            {
                if (String.Equals(_whatsappLink, value, StringComparison.Ordinal))
                {
                    return;
                }

                _whatsappLink = value;
                RaisePropertyChanged(nameof(WhatsappLink));
            }
        }

        private String _whatsappLink;

        public ContactUsPageModel()
        {
            // Each async lambda becomes async void inside Command, which does not await it; that
            // is why every target method handles its own exceptions.
            EmaiCommand = new Command(async () => await EmaiAsync());
            CallCommand = new Command(async () => await CallAsync());
            WhatsappCommand = new Command(async () => await WhatsappAsync());
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // These are reassigned on every appearance, but the setters' equality check means only
            // the first appearance raises PropertyChanged.
            Email = "help@carshare.example";
            PhoneNumber = "1700000000";
            WhatsappLink = "60100000000";
        }

        async Task WhatsappAsync()
        {
            // A null or empty link does nothing, so the browser is never opened with a URL that
            // has no number in it.
            if (!String.IsNullOrEmpty(WhatsappLink))
            {
                try
                {
                    // Spaces and hyphens are stripped so a formatted number fits the URL path; for
                    // example, "12 34-56" becomes "123456".
                    string phone = WhatsappLink.Replace(" ", "").Replace("-", "");
                    // SystemPreferred opens the page in the platform's in-app browser where one is
                    // available.
                    await Browser.OpenAsync("https://wa.me/" + phone, BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception ex)
                {
                }
            }
        }

        async Task CallAsync()
        {
            try
            {
                // Both Android and iOS dial the number as stored.
                if (Device.RuntimePlatform.Equals(Device.iOS))
                {
                    await Launcher.OpenAsync($"tel:{PhoneNumber}");
                }
                else
                {
                    await Launcher.OpenAsync($"tel:{PhoneNumber}");
                }
            }
            catch (Exception ex)
            {
            }
        }

        async Task EmaiAsync()
        {
            try
            {
                // Any exception from the launch is caught and ignored.
                await Launcher.OpenAsync(new Uri($"mailto:{Email}"));
            }
            catch (Exception ex)
            {
            }
        }
    }
}
