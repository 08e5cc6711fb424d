/*
 * Shows a trip's pickup details, with commands to call the customer, reach the help center,
 * enlarge a customer photo and go on to a QR code page. Init takes a TripViewModel as navigation
 * data and makes it the Rental that every command reads. The QR step is allowed only when the trip
 * starts in less than an hour; otherwise an alert is shown. The press guard from BasePageModel
 * wraps the QR step so repeated taps are dropped while it runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.GuestPickup
{
    public class GuestPickupDetailsPageModel : BasePageModel
    {
        public ICommand ContactHelpCenterCommand
        {
            get { return _contactHelpCenterCommand; }
            set
            {
                if (Equals(_contactHelpCenterCommand, value))
                {
                    return;
                }

                _contactHelpCenterCommand = value;
                RaisePropertyChanged(nameof(ContactHelpCenterCommand));
            }
        }
        private ICommand _contactHelpCenterCommand;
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
        public ICommand GoQRCodeCommand
        {
            get { return _goQRCodeCommand; }
            set
            {
                if (Equals(_goQRCodeCommand, value))
                {
                    return;
                }

                _goQRCodeCommand = value;
                RaisePropertyChanged(nameof(GoQRCodeCommand));
            }
        }
        private ICommand _goQRCodeCommand;
        public ICommand PopImageCommand
        {
            get { return _popImageCommand; }
            set
            {
                if (Equals(_popImageCommand, value))
                {
                    return;
                }

                _popImageCommand = value;
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }
        private ICommand _popImageCommand;
        public TripViewModel Rental
        {
            get { return _rental; }
            set
            {
                if (Equals(_rental, value))
                {
                    return;
                }

                _rental = value;
                RaisePropertyChanged(nameof(Rental));
            }
        }

        /// <summary>
        /// This default instance gives bindings and commands an object to read until Init replaces
        /// it.
        /// </summary>
        private TripViewModel _rental = new TripViewModel();

        public GuestPickupDetailsPageModel()
        {
            CallCommand = new Command(async () => await CallAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            GoQRCodeCommand = new Command(async () => await GoQRCodeAsync());
            // The view's command parameter is converted with ToString and passed on as the photo
            // URL.
            PopImageCommand = new Command<Object>(async CustomerPhotoUrl => await PopImageAsync(CustomerPhotoUrl.ToString()));
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Any init data that is not a TripViewModel is ignored, and the current Rental stays
            // in place.
            if (initData != null)
            {
                if (initData is TripViewModel rental)
                {
                    Rental = rental;
                }
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
        }

        async Task ContactHelpCenterAsync()
        {
            try
            {
                // Exceptions from the shared help-center helper are swallowed, so a failure leaves
                // the page unchanged.
                await Utilities.Utils.ContactHelpCenterAsync();
            }
            catch (Exception ex)
            {

            }
        }

        async Task GoQRCodeAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            // This gives the minutes from now until the trip start, which become negative once the
            // start has passed. For a 10:00 start, a tap at 9:15 gives 45 and opens the QR page,
            // while a tap at 8:30 gives 90 and shows the alert.
            double timeDifference = Rental.StartTime.Subtract(DateTime.Now).TotalMinutes;
            if (timeDifference < 60)
            {
                // The same Rental is passed to the QR page as its init data.
                await CoreMethods.PushPageModel<Rental.DropOffQrCodePageModel>(Rental);
            }
            else
            {
                await Utilities.PopupUtils.ShowResultPopupAsync(Page.PopupPages.PopupType.Alert, Resources.Language.AppResources.Alert, Resources.Language.AppResources.NotAbleToStart, "Ok", false);
            }
            // The guard is restored after either branch, so the button works again once the pushed
            // page returns or the alert closes.
            IsPressEnabled = true;
        }

        async Task CallAsync()
        {
            try
            {
                // On iOS the number is dialed as stored. Other platforms prefix '+', so a stored
                // "60123" is dialed as "tel:+60123".
                if (Device.RuntimePlatform.Equals(Device.iOS))
                {
                    await Launcher.OpenAsync($"tel:{Rental.CustomerPhoneNumber}");
                }
                else
                {
                    await Launcher.OpenAsync($"tel:+{Rental.CustomerPhoneNumber}");
                }
            }
            catch (Exception ex)
            {
            }
        }

        async Task PopImageAsync(string photoUrl)
        {
            // Pushes ImagePopupPage onto the current page's own navigation stack.
            await CurrentPage.Navigation.PushAsync(new Page.PopupPages.ImagePopupPage(photoUrl));
        }
    }
}
