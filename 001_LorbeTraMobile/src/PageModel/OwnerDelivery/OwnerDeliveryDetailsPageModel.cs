/*
 * Drives the owner's side of delivering a rented car. It shows the delivery address on a map and
 * lets the owner navigate there, call the customer, view a photo or reach the help center, and it
 * moves the trip from departure to the QR hand-over. On first appearance it pins the delivery
 * point and asks the pickup-return service for the rental status, which sets the instruction text
 * and the StatusText label. StatusText then serves as the page's state: while it holds the
 * departed prompt, the main button reports departure to the service, and once it holds the arrived
 * prompt, the button opens the drop-off QR page. The trip comes in through Init before the view
 * appears.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.OwnerDelivery;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace LorbeTra.Mobile.PageModel.OwnerDelivery
{
    public class OwnerDeliveryDetailsPageModel : BasePageModel
    {
        #region Services
        /// <summary>
        /// Backend for the rental status: GetStatusAsync reads it and OwnerDepartedAsync writes it.
        /// </summary>
        private readonly IPickupReturnService _pickupReturnService;
        #endregion

        #region Command
        private ICommand _clickMapCommand;
        public ICommand ClickMapCommand
        {
            get => _clickMapCommand;
            set
            {
                if (Equals(_clickMapCommand, value))
                {
                    return;
                }

                _clickMapCommand = value;
                RaisePropertyChanged(nameof(ClickMapCommand));
            }
        }

        private ICommand _callCommand;
        public ICommand CallCommand
        {
            get => _callCommand;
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

        private ICommand _goScanQRCommand;
        public ICommand GoScanQRCommand
        {
            get => _goScanQRCommand;
            set
            {
                if (Equals(_goScanQRCommand, value))
                {
                    return;
                }

                _goScanQRCommand = value;
                RaisePropertyChanged(nameof(GoScanQRCommand));
            }
        }

        private ICommand _contactHelpCenterCommand;
        public ICommand ContactHelpCenterCommand
        {
            get => _contactHelpCenterCommand;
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

        private ICommand _getStatusCommand;
        public ICommand GetStatusCommand
        {
            get => _getStatusCommand;
            set
            {
                if (Equals(_getStatusCommand, value))
                {
                    return;
                }

                _getStatusCommand = value;
                RaisePropertyChanged(nameof(GetStatusCommand));
            }
        }

        private ICommand _popImageCommand;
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

        /// <summary>
        /// Each command wraps its async handler in a fire-and-forget lambda. The photo command
        /// turns its binding parameter into a string with ToString before pushing the image popup,
        /// so that parameter must not be null.
        /// </summary>
        public OwnerDeliveryDetailsPageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;
            ClickMapCommand = new Command(async () => await ClickMapAsync());
            CallCommand = new Command(async () => await CallAsync());
            GoScanQRCommand = new Command(async () => await GoScanQRAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            GetStatusCommand = new Command(async () => await GetStatusAsync());
            PopImageCommand = new Command<object>(async (CustomerPhotoUrl) => await PopImageAsync(CustomerPhotoUrl.ToString()));
        }
        #endregion

        #region Variables
        /// <summary>
        /// Starts as an empty TripViewModel so that bindings and handlers have an object before
        /// Init supplies the real trip.
        /// </summary>
        private TripViewModel _rental = new TripViewModel();
        public TripViewModel Rental
        {
            get => _rental;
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
        /// Holds the localized text of the main button and also marks the page's step.
        /// GoScanQRAsync compares it with AppResources.IHaveDeparted to choose its branch, so it
        /// has to be set only from those resource strings.
        /// </summary>
        private string _statusText;
        public string StatusText
        {
            get => _statusText;
            set
            {
                if (string.Equals(_statusText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _statusText = value;
                RaisePropertyChanged(nameof(StatusText));
            }
        }

        private string _deliveryInstructionText;
        public string DeliveryInstructionText
        {
            get => _deliveryInstructionText;
            set
            {
                if (string.Equals(_deliveryInstructionText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _deliveryInstructionText = value;
                RaisePropertyChanged(nameof(DeliveryInstructionText));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Only a TripViewModel is taken as the trip; null or any other argument leaves Rental at
        /// its empty default.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                if (initData is TripViewModel rental)
                {
                    Rental = rental;
                }
            }
        }

        /// <summary>
        /// IsFirstLoad makes the map pin and the status request run once, so when the page appears
        /// again after a pushed page returns, no second pin is added and StatusText is not reset
        /// from the server.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                InitMap();
                GetStatusCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Pins the delivery point in red and centers the map on a 0.01 by 0.01 degree span around
        /// it; if either coordinate is missing, the map is left untouched. On iOS it waits 100 ms
        /// before moving, and the move is posted to the main thread.
        /// </summary>
        private async void InitMap()
        {
            var currentPage = CurrentPage as OwnerDeliveryDetailsPage;
            var map = currentPage._map;
            if (map != null)
            {
                if (Rental.CarDeliveryLatitude != null && Rental.CarDeliveryLongitude != null)
                {
                    var pins = map.Pins;
                    var pin = new Pin
                    {
                        Label = Rental.CarDeliveryAddress,
                        Icon = BitmapDescriptorFactory.DefaultMarker(Color.Red),
                        Position = new Position((double)Rental.CarDeliveryLatitude, (double)Rental.CarDeliveryLongitude)
                    };
                    pins.Add(pin);

                    var position = new Position((double)Rental.CarDeliveryLatitude, (double)Rental.CarDeliveryLongitude); // Latitude, Longitude
                    var mapSpan = new MapSpan(position, 0.01, 0.01);

                    if (Device.RuntimePlatform == "iOS")
                    {
                        await Task.Delay(100);
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        map.MoveToRegion(mapSpan, true);
                    });
                }
            }
        }

        /// <summary>
        /// Maps the server status to the two UI states. RentalStatus.New means the owner has not
        /// left yet, so the button offers departure. Any other status, including later ones, shows
        /// the arrival prompt, which sends the next press to the QR page.
        /// </summary>
        private async Task GetStatusAsync()
        {
            GetRentalStatusDTO getRentalStatusDTO = new GetRentalStatusDTO()
            {
                CarRentalRequestId = Rental.CarRentalRequestId,
            };

            var status = await _pickupReturnService.GetCurrentRentalStatus(getRentalStatusDTO);
            if (status == RentalStatus.New)
            {
                DeliveryInstructionText = AppResources.DeliveryInstruction;
                StatusText = AppResources.IHaveDeparted;
            }
            else
            {
                DeliveryInstructionText = AppResources.DeliverCarToLocationBelow;
                StatusText = AppResources.IHaveArrived;
            }
        }


        /// <summary>
        /// IsPressEnabled blocks a second tap while the navigation-app chooser is open, and it is
        /// reset at the end whether or not coordinates exist.
        /// </summary>
        private async Task ClickMapAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            if (Rental.CarDeliveryLatitude != null && Rental.CarDeliveryLongitude != null)
            {
                var navApp = await Utils.ChooseNavApp();

                Utils.OpenNavApp((double)Rental.CarDeliveryLatitude,
                                                  (double)Rental.CarDeliveryLongitude,
                                                  Rental.CarDeliveryAddress,
                                                  navApp);
            }

            IsPressEnabled = true;
        }


        /// <summary>
        /// iOS dials the stored number as is, while other platforms add a plus sign, so a stored
        /// 60123456789 becomes tel:60123456789 or tel:+60123456789. Any launcher exception is
        /// swallowed, so a failed call leaves the page unchanged.
        /// </summary>
        private async Task CallAsync()
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await Launcher.OpenAsync($"tel:{Rental.CustomerPhoneNumber}");
                }
                else
                {
                    await Launcher.OpenAsync($"tel:+{Rental.CustomerPhoneNumber}");
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// In the departed state the owner can report departure only within 60 minutes of the trip
        /// start. With StartTime at 14:00 and now at 12:30 the difference is 90 minutes, so an
        /// alert is shown and the press is re-enabled before returning. Otherwise a confirmation
        /// popup must return true before OwnerDepartedAsync runs. In the arrived state the trip is
        /// handed to DropOffQrCodePageModel.
        /// </summary>
        private async Task GoScanQRAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            if (StatusText == AppResources.IHaveDeparted)
            {
                if ((Rental.StartTime.Subtract(DateTime.Now)).TotalMinutes > 60)
                {
                    IsPressEnabled = true;
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.NotAbleToStart, "Ok", false);
                    return;
                }

                var confirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmationOfDeparture,
                                       AppResources.DepartConfirmation,
                                       AppResources.Confirm, AppResources.Back, true);

                if (confirm == true)
                {
                    await OwnerDepartedAsync();
                }
            }
            else
            {
                await CoreMethods.PushPageModel<PageModel.Rental.DropOffQrCodePageModel>(Rental, false, true);
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Reports HostDeparted in the host role, with the trip's QR code and request id. Only on
        /// success does it update the local status and switch StatusText to the arrival prompt; on
        /// failure the page stays in the departed state. The loading popup is hidden in both cases.
        /// </summary>
        private async Task OwnerDepartedAsync()
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            UpdateRentalDTO updateRentalDTO = new UpdateRentalDTO()
            {
                RentalStatus = RentalStatus.HostDeparted,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = Rental.CarRentalRequestId
            };

            bool updateResult = await _pickupReturnService.UpdateCarRentalStatus(updateRentalDTO);
            if (updateResult)
            {
                Rental.RentalStatus = RentalStatus.HostDeparted;
                StatusText = AppResources.IHaveArrived;

                //Allow scanQR only when the trip is about to start
                var currentPage = CurrentPage as OwnerDeliveryDetailsPage;
                if (currentPage != null)
                {
                    // With the start 30 minutes away this yields true; at 60 minutes or more it
                    // yields false and the scan button stays disabled.
                    currentPage._btnScanQR.IsEnabled = (Rental.StartTime.Subtract(DateTime.Now)).TotalMinutes < 60 ? true : false;
                }
            }
            await PopupUtils.HideLoadingPopupAsync();
        }
        #endregion
    }
}
