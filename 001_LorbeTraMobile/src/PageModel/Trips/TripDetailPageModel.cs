using System;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.PageModel.Trips
{
    /// <summary>
    /// Trip detail screen: shows the trip and its photos, and offers cancellation through a
    /// messaging link while the booking has not started.
    /// </summary>
    public class TripDetailPageModel : BasePageModel
    {
        private TripViewModel _tripViewModel;
        private bool _isCancelAllowed;
        private ICommand _cancelBookingCommand;
        private ICommand _popImageCommand;
        private ICommand _popDasherCommand;

        public TripViewModel TripViewModel
        {
            get => _tripViewModel;
            set
            {
                if (Equals(_tripViewModel, value))
                {
                    return;
                }
                _tripViewModel = value;
                RaisePropertyChanged(nameof(TripViewModel));
            }
        }

        public bool IsCancelAllowed
        {
            get => _isCancelAllowed;
            set
            {
                if (_isCancelAllowed == value)
                {
                    return;
                }
                _isCancelAllowed = value;
                RaisePropertyChanged(nameof(IsCancelAllowed));
            }
        }
        public ICommand CancelBookingCommand
        {
            get => _cancelBookingCommand;
            set
            {
                if (Equals(_cancelBookingCommand, value))
                {
                    return;
                }
                _cancelBookingCommand = value;
                RaisePropertyChanged(nameof(CancelBookingCommand));
            }
        }
        public ICommand PopImageCommand
        {
            get => _popImageCommand;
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
        public ICommand PopDasherCommand
        {
            get => _popDasherCommand;
            set
            {
                if (Equals(_popDasherCommand, value))
                {
                    return;
                }
                _popDasherCommand = value;
                RaisePropertyChanged(nameof(PopDasherCommand));
            }
        }

        public TripDetailPageModel()
        {
            CancelBookingCommand = new Xamarin.Forms.Command(async () =>
            {
                await CancelBookingAsync();
            });
            PopImageCommand = new Xamarin.Forms.Command<object>(async CarImageUrl =>
            {
                await PopImageAsync(CarImageUrl.ToString());
            });
            PopDasherCommand = new Xamarin.Forms.Command<object>(async DasherPhotoUrl =>
            {
                // The command parameter is ignored; the dasher photo always comes from
                // TripViewModel, and a null DasherPhotoUrl throws here.
                await PopDasherAsync(TripViewModel.DasherPhotoUrl.ToString());
            });
        }

        private async Task CancelBookingAsync()
        {
            if (await Application.Current.MainPage.DisplayAlert("Cancellation", "If you wish to cancel booking, please reach LORBETRA via Whatsapp", "Proceed", "Cancel"))
            {
                await WhatsappAsync();
            }
        }

        public override void Init(object initData)
        {
           base.Init(initData);
            if (initData is TripViewModel tripViewModel)
            {
                TripViewModel = tripViewModel;
                // Cancellation is allowed for a pending request, or for an accepted one whose
                // rental has not progressed past New or None.
                IsCancelAllowed = (tripViewModel.CarRentalRequestStatus == CarRentalRequestStatus.Accepted
                    && (tripViewModel.RentalStatus == RentalStatus.New
                        || tripViewModel.RentalStatus == RentalStatus.NotFound))
                    || tripViewModel.CarRentalRequestStatus == CarRentalRequestStatus.Pending;
            }
        }

        private async Task WhatsappAsync()
        {
            string whatsappNo = "60100000000";
            if (!string.IsNullOrEmpty(whatsappNo))
            {
                try
                {
                    // wa.me expects digits only, so spaces and dashes are stripped before building
                    // the link.
                    var trimmedNo = whatsappNo.Replace(" ", "").Replace("-", "");
                    // The message is added without URL escaping, so the plate number goes into the
                    // query string exactly as it is written.
                    var message= "?text=" + "Hi LORBETRA, I wish to cancel booking, car plate number is " + TripViewModel.PlateNumber;
                    // A failure to open the browser is swallowed, and the renter sees nothing.
                    await Browser.OpenAsync(new Uri($"https://wa.me/{trimmedNo}{message}"), BrowserLaunchMode.SystemPreferred);
                }
                catch (Exception)
                {
                }
            }
        }

        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        private async Task PopDasherAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }
    }
}
