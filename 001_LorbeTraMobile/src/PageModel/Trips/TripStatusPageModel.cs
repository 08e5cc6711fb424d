/*
 * Runs the trip status screen for the renter. The first time the page appears, it asks the
 * pickup/return service for the rental's current status and turns the result into a title, a
 * description (an arrival window or placeholder text), an image and the CanProceed flag. The trip
 * arrives through Init and is kept in Rental, which every command reads, so Init must run before
 * the page appears for the status request to use the right request id. Other commands open trip
 * details, an image popup, the phone dialer and the help center. Scanning the drop-off QR code
 * reports it to the service, moves on to the car info page and takes this page off the navigation
 * stack.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Trips;
using ZXing.Mobile;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Page.PopupPages;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class TripStatusPageModel : BasePageModel
    {
        /// <summary>
        /// Set once in the constructor; used for the status lookup, the status log lookup and the
        /// QR status update.
        /// </summary>
        private readonly IPickupReturnService _pickupReturnService;

        /// <summary>
        /// Every property setter below returns early when the new value equals the current one, so
        /// RaisePropertyChanged fires only on a real change. Commands and Rental compare with
        /// object.Equals, and strings compare ordinally.
        /// </summary>
        private ICommand _goTncPage;
        private ICommand _getStatusCommand;
        private ICommand _callCommand;
        private ICommand _scanQRCommand;
        private ICommand _contactHelpCenterCommand;
        private ICommand _viewDetailCommand;
        private ICommand _popImageCommand;
        private string _statusTitle;
        private string _statusDesc;
        private string _statusImage;
        private bool _canProceed;

        /// <summary>
        /// Starts as an empty instance, so members such as CarRentalRequestId can be read even when
        /// Init received no trip.
        /// </summary>
        private TripViewModel _rental = new TripViewModel();

        /// <summary>
        /// Gets or sets the go tnc page command.
        /// </summary>
        /// <value>The go tnc page command.</value>
        public ICommand GoTncPageCommand
        {
            get
            {
                return _goTncPage;
            }
            set
            {
                if (object.Equals(_goTncPage, value))
                    return;
                _goTncPage = value;
                RaisePropertyChanged(nameof(GoTncPageCommand));
            }
        }
        /// <summary>
        /// Gets or sets the get status command.
        /// </summary>
        /// <value>The get status command.</value>
        public ICommand GetStatusCommand
        {
            get
            {
                return _getStatusCommand;
            }
            set
            {
                if (object.Equals(_getStatusCommand, value))
                    return;
                _getStatusCommand = value;
                RaisePropertyChanged(nameof(GetStatusCommand));
            }
        }
        /// <summary>
        /// Gets or sets the call command.
        /// </summary>
        /// <value>The call command.</value>
        public ICommand CallCommand
        {
            get
            {
                return _callCommand;
            }
            set
            {
                if (object.Equals(_callCommand, value))
                    return;
                _callCommand = value;
                RaisePropertyChanged(nameof(CallCommand));
            }
        }
        /// <summary>
        /// Gets or sets the scan qr command.
        /// </summary>
        /// <value>The scan qr command.</value>
        public ICommand ScanQRCommand
        {
            get
            {
                return _scanQRCommand;
            }
            set
            {
                if (object.Equals(_scanQRCommand, value))
                    return;
                _scanQRCommand = value;
                RaisePropertyChanged(nameof(ScanQRCommand));
            }
        }
        /// <summary>
        /// Gets or sets the contact help center command.
        /// </summary>
        /// <value>The contact help center command.</value>
        public ICommand ContactHelpCenterCommand
        {
            get
            {
                return _contactHelpCenterCommand;
            }
            set
            {
                if (object.Equals(_contactHelpCenterCommand, value))
                    return;
                _contactHelpCenterCommand = value;
                RaisePropertyChanged(nameof(ContactHelpCenterCommand));
            }
        }
        /// <summary>
        /// Gets or sets the view detail command.
        /// </summary>
        /// <value>The view detail command.</value>
        public ICommand ViewDetailCommand
        {
            get
            {
                return _viewDetailCommand;
            }
            set
            {
                if (object.Equals(_viewDetailCommand, value))
                    return;
                _viewDetailCommand = value;
                RaisePropertyChanged(nameof(ViewDetailCommand));
            }
        }
        /// <summary>
        /// Gets or sets the pop image command.
        /// </summary>
        /// <value>The pop image command.</value>
        public ICommand PopImageCommand
        {
            get
            {
                return _popImageCommand;
            }
            set
            {
                if (object.Equals(_popImageCommand, value))
                    return;
                _popImageCommand = value;
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }
        /// <summary>
        /// Gets or sets the status title.
        /// </summary>
        /// <value>The status title.</value>
        public string StatusTitle
        {
            get
            {
                return _statusTitle;
            }
            set
            {
                if (string.Equals(_statusTitle, value, StringComparison.Ordinal))
                    return;
                _statusTitle = value;
                RaisePropertyChanged(nameof(StatusTitle));
            }
        }
        /// <summary>
        /// Gets or sets the status desc.
        /// </summary>
        /// <value>The status desc.</value>
        public string StatusDesc
        {
            get
            {
                return _statusDesc;
            }
            set
            {
                if (string.Equals(_statusDesc, value, StringComparison.Ordinal))
                    return;
                _statusDesc = value;
                RaisePropertyChanged(nameof(StatusDesc));
            }
        }
        /// <summary>
        /// Gets or sets the status image.
        /// </summary>
        /// <value>The status image.</value>
        public string StatusImage
        {
            get
            {
                return _statusImage;
            }
            set
            {
                if (string.Equals(_statusImage, value, StringComparison.Ordinal))
                    return;
                _statusImage = value;
                RaisePropertyChanged(nameof(StatusImage));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:LorbeTra.Mobile.PageModel.Trips.TripStatusPageModel"/> can proceed.
        /// </summary>
        /// <value><c>true</c> if can proceed; otherwise, <c>false</c>.</value>
        public bool CanProceed
        {
            get
            {
                return _canProceed;
            }
            set
            {
                if (_canProceed == value)
                    return;
                _canProceed = value;
                RaisePropertyChanged(nameof(CanProceed));
            }
        }
        /// <summary>
        /// Gets or sets the rental.
        /// </summary>
        /// <value>The rental.</value>
        public TripViewModel Rental
        {
            get 
            { 
                return _rental; 
            }
            set
            {
                if (object.Equals(_rental, value))
                    return;

                _rental = value;
                RaisePropertyChanged(nameof(Rental));
            }
        }

        public TripStatusPageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;

            // Each command wraps an async method in a lambda, so Execute returns at the method's
            // first await and does not wait for it to finish.
            GetStatusCommand = new Command(async () => await GetStatusAsync());

            CallCommand = new Command(async () => await CallAsync());

            ScanQRCommand = new Command(async () => await ScanQRAsync());

            GoTncPageCommand = new Command(async () => await GoTncPageAsync());

            ViewDetailCommand = new Command(async () => await ViewDetailAsync());

            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());

            // The bound command parameter is converted with ToString and used as the photo URL for
            // the popup page.
            PopImageCommand = new Command(async (CarImageUrl) => await PopImageAsync(CarImageUrl.ToString()));
        }

        private async Task PopImageAsync(string photoUrl)
        {
            // Pushes through the current page's own Navigation rather than CoreMethods, so no page
            // model is created for the popup.
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        private async Task ViewDetailAsync()
        {
            // IsPressEnabled works as a shared re-entry guard: a second tap while the push is
            // awaited is ignored, and the flag is restored once the push completes.
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            // The same Rental instance is handed on, not a copy.
            await CoreMethods.PushPageModel<TripDetailPageModel>(Rental, false, true);
            IsPressEnabled = true;
        }

        public override async void Init(object initData)
        {
            base.Init(initData);
            // A null or non-TripViewModel initData leaves Rental as the empty default instance.
            if (initData != null)
            {
                var rentalDetailData = initData as TripViewModel;
                if (rentalDetailData != null)
                {
                    Rental = rentalDetailData;
                }
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The status loads only once per page model, so returning to this page from the detail
            // or image page does not refresh it.
            if (IsFirstLoad)
            {
                // Execute starts GetStatusAsync without waiting, so IsFirstLoad is cleared at once
                // while loading continues in the background.
                GetStatusCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        private async Task GoTncPageAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            IsPressEnabled = true;
        }

        private async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        private async Task GetStatusAsync()
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            try
            {

                var dto = new GetRentalStatusDTO
                {
                    CarRentalRequestId = Rental.CarRentalRequestId
                };
                // Each branch below sets the texts and image for one group of returned statuses.
                var rentalStatus = await _pickupReturnService.GetCurrentRentalStatus(dto);
                // Both this group and the next fill StatusDesc from CalculateETA and set
                // CanProceed to true.
                if (rentalStatus == RentalStatus.New || rentalStatus == RentalStatus.DasherFound)
                {
                    StatusTitle = AppResources.YouCarWillbeDelivered;
                    StatusDesc = await CalculateETA();
                    StatusImage = "ic_delivering_car";
                    CanProceed = true;

                }
                else if (rentalStatus == RentalStatus.HostDeparted || rentalStatus == RentalStatus.DasherDepartedToHost || rentalStatus == RentalStatus.DasherStartDelivering || rentalStatus == RentalStatus.HostDropOffQRScanned || rentalStatus == RentalStatus.HostUploadedDropOffPhoto)
                {
                    StatusTitle = AppResources.YourCarIsBeingDeliveredToYou;
                    StatusDesc = await CalculateETA();
                    StatusImage = "ic_delivering_car";
                    CanProceed = true;

                }
                else if (rentalStatus == RentalStatus.NoDasher)
                {
                    // NoDasher leaves StatusDesc and CanProceed at their earlier values, and any
                    // status not listed changes none of the four properties. Nothing in this
                    // method sets CanProceed back to false.
                    StatusTitle = AppResources.ThereIsCurrentlyNoRunner;
                    StatusImage = "ic_find_runner";
                }
                           
            }
            finally
            {
                // The loading popup is hidden on every path, including when a service call above
                // throws.
                await PopupUtils.HideLoadingPopupAsync();
            }
        }

        private async Task<string> CalculateETA()
        {
            // Without both delivery coordinates no window can be computed, and the final return
            // gives the RunnerGettingReady text.
            if(Rental.CarDeliveryLatitude.HasValue)
            {
                if(Rental.CarDeliveryLongitude.HasValue)
                {
                    CarRequestStatusLogDTO result = null;
                    // The log entry looked up depends on who delivers: HostDeparted for owner
                    // delivery, DasherStartDelivering for dasher delivery. With any other option,
                    // result stays null.
                    if (Rental.CarDeliveryOption != null && Rental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                    {
                        var dto = new GetCarRequestStatusLogDTO
                        {
                            RentalStatus = RentalStatus.HostDeparted,
                            CarRentalRequestId = Rental.CarRentalRequestId
                        };
                        result = await _pickupReturnService.GetCarRequestStatusLog(dto);
                    }
                    if (Rental.CarDeliveryOption != null && Rental.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        var dto = new GetCarRequestStatusLogDTO
                        {
                            RentalStatus = RentalStatus.DasherStartDelivering,
                            CarRentalRequestId = Rental.CarRentalRequestId
                        };
                        result = await _pickupReturnService.GetCarRequestStatusLog(dto);
                    }
                    // No matching log entry means no departure time is known, so the placeholder
                    // text is returned instead of times.
                    if (result == null)
                    {
                        return AppResources.RunnerGettingReady;
                    }
                    else
                    {
                        // Straight-line distance in kilometres from the car's current position to
                        // the delivery point.
                        var distance = Xamarin.Essentials.Location.CalculateDistance(Rental.CarCurrentLocationLatitude, Rental.CarCurrentLocationLongitude, Rental.CarDeliveryLatitude.Value, Rental.CarDeliveryLongitude.Value, Xamarin.Essentials.DistanceUnits.Kilometers);
                        // The window assumes 1.5 to 3 minutes per kilometre; for example 10 km
                        // gives 15 to 30 minutes after the logged departure.
                        var lowMinutes = distance * 1.5;
                        var highMinutes = distance * 3;

                        // Offsets are added to the logged departure (a server time, in UTC), not
                        // to the current time, so the window does not move as the car travels.
                        var lowEta = result.StatusDateTime.ToLocalTime().AddMinutes(lowMinutes);
                        var highEta = result.StatusDateTime.ToLocalTime().AddMinutes(highMinutes);

                        // hh:mm tt is a 12-hour clock with an AM/PM designator taken from the
                        // current culture. Example: 4 km gives 6 and 12 minutes, so a departure
                        // logged at 2:50 PM local time yields "02:56 PM - 03:02 PM".
                        return $"{lowEta.ToString("hh:mm tt")} - {highEta.ToString("hh:mm tt")}";
                    }
                }
            }
            return AppResources.RunnerGettingReady;
        }


        private async Task CallAsync()
        {
            try
            {
                // On iOS the stored number is dialed as is; elsewhere a leading + is added, so
                // 123456 becomes tel:+123456. Exceptions from opening the dialer are caught below
                // and not rethrown.
                if (Device.RuntimePlatform == "iOS")
                {
                    await Xamarin.Essentials.Launcher.OpenAsync($"tel:{Rental.DasherPhoneNumber}");
                }
                else
                {
                    await Xamarin.Essentials.Launcher.OpenAsync($"tel:+{Rental.DasherPhoneNumber}");
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task ScanQRAsync()
        {
            // Permission is checked before the press guard, so a denied camera permission returns
            // without touching IsPressEnabled.
            var isCameraPermissionGranted = await PermissionUtils.IsCameraPermissionGranted();
            if (!isCameraPermissionGranted)
                return;

            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            var scanner = new MobileBarcodeScanner();
            // Waits for the scanner UI to return. A null result skips the update, and the method
            // only re-enables presses.
            var scanResult = await scanner.Scan();

            if (scanResult != null)
            {
                // The scanned text is sent with the Guest role. The status recorded depends on the
                // delivery option, in the same way as the log lookup in CalculateETA.
                var dto = new UpdateRentalDTO()
                {
                    QRCode = scanResult.Text,
                    RentalRole = RentalRole.Guest
                };
                                
                if(Rental.CarDeliveryOption != null && Rental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                {
                    dto.RentalStatus = RentalStatus.HostDropOffQRScanned;
                }
                if (Rental.CarDeliveryOption != null && Rental.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                {
                    dto.RentalStatus = RentalStatus.DasherDropOffQRScanned;
                }
                dto.CarRentalRequestId = Rental.CarRentalRequestId;

                // Only a true result updates the local status and moves on; otherwise the user
                // stays on this page and can scan again.
                var result = await _pickupReturnService.UpdateCarRentalStatus(dto);

                if (result)
                {
                    // The status is changed on the shared Rental before the push, so the car info
                    // page receives the trip with the new status already set.
                    Rental.RentalStatus = dto.RentalStatus;
                    await CoreMethods.PushPageModel<RenterAddCarInfoPageModel>(Rental, false, true);
                    // Taking the status page out after the push means going back from the car info
                    // page skips this screen.
                    RemoveCurrentPage();
                }
            }
            // Reached after a successful push, a failed update and an empty scan alike.
            IsPressEnabled = true;
        }

        private void RemoveCurrentPage()
        {
            // Null-conditional access yields a null stack when the current page has no Navigation;
            // the null check further down then skips the second removal.
            var stack = CurrentPage.Navigation?.NavigationStack;

            // The Navigation of the first page in the stack is searched first, then the current
            // page's stack. In each, only the first TripStatusPage found is removed, and only if
            // one is present.
            var previousNavStack = stack?.FirstOrDefault()?.Navigation;
            if (previousNavStack != null)
            {
                if (previousNavStack.NavigationStack.Any(x => x is TripStatusPage))
                {
                    previousNavStack.RemovePage(previousNavStack.NavigationStack.FirstOrDefault(x => x is TripStatusPage));
                }
            }

            if (stack != null)
            {
                if (stack.Any(x => x is TripStatusPage))
                {
                    CurrentPage.Navigation.RemovePage(stack.FirstOrDefault(x => x is TripStatusPage));
                }

            }
        }
    }
}
