/*
 * Shows the host's live view of one car rental and lets the host move a return forward by scanning
 * a QR code. Init takes the trip passed in at navigation. On the first appearance SetStatus asks
 * the pickup/return service for the current rental status and turns it into the title,
 * description, image, role name and flags that the page binds to. While the session is active, a
 * one-second timer keeps a countdown to the rental end time up to date. For a return in progress,
 * CalculateETA builds an arrival window from the distance between the car and the return point.
 * The proceed command scans a QR code and posts a host status update; if that succeeds, it opens
 * the damage-upload page and removes this page from the navigation stacks.
 */
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Services;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Trips;
using ZXing.Mobile;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Timer = System.Timers.Timer;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class RentalSessionPageModel : BasePageModel
    {
        /// <summary>
        /// Used to read the current rental status, to look up status-log entries by status, and to
        /// post the status update after a QR scan.
        /// </summary>
        readonly IPickupReturnService _pickupReturnService;

        #region commands
        private ICommand _callCommand;
        /// <summary>
        /// Each command property raises a change notification only when a different instance is
        /// assigned. The constructor assigns all of them.
        /// </summary>
        public ICommand CallCommand
        {
            set
            {
                if (Equals(_callCommand, value))
                    return;

                _callCommand = value;
                RaisePropertyChanged("CallCommand");
            }
            get { return _callCommand; }
        }
        private ICommand _callCustomerCommand;
        public ICommand CallCustomerCommand
        {
            set
            {
                if (Equals(_callCustomerCommand, value))
                    return;

                _callCustomerCommand = value;
                RaisePropertyChanged("CallCustomerCommand");
            }
            get { return _callCustomerCommand; }
        }
        private ICommand _viewDeliveryDetailsCommand;
        public ICommand ViewDeliveryDetailsCommand
        {
            set
            {
                if (Equals(_viewDeliveryDetailsCommand, value))
                    return;

                _viewDeliveryDetailsCommand = value;
                RaisePropertyChanged("ViewDeliveryDetailsCommand");
            }
            get { return _viewDeliveryDetailsCommand; }
        }
        private ICommand _hideShowMoreDetailsCommand;
        public ICommand HideShowMoreDetailsCommand
        {
            set
            {
                if (Equals(_hideShowMoreDetailsCommand, value))
                    return;

                _hideShowMoreDetailsCommand = value;
                RaisePropertyChanged("HideShowMoreDetailsCommand");
            }
            get { return _hideShowMoreDetailsCommand; }
        }

        private ICommand _popImageCommand;
        public ICommand PopImageCommand
        {
            set
            {
                if (Equals(_popImageCommand, value))
                    return;

                _popImageCommand = value;
                RaisePropertyChanged("PopImageCommand");
            }
            get { return _popImageCommand; }
        }
        private ICommand _popGuestCommand;
        public ICommand PopGuestCommand
        {
            set
            {
                if (Equals(_popGuestCommand, value))
                    return;

                _popGuestCommand = value;
                RaisePropertyChanged("PopGuestCommand");
            }
            get { return _popGuestCommand; }
        }
        private ICommand _popDasherCommand;
        public ICommand PopDasherCommand
        {
            set
            {
                if (Equals(_popDasherCommand, value))
                    return;

                _popDasherCommand = value;
                RaisePropertyChanged("PopDasherCommand");
            }
            get { return _popDasherCommand; }
        }
        private ICommand _popImageLayoutCommand;
        public ICommand PopImageLayoutCommand
        {
            set
            {
                if (Equals(_popImageLayoutCommand, value))
                    return;

                _popImageLayoutCommand = value;
                RaisePropertyChanged("PopImageLayoutCommand");
            }
            get { return _popImageLayoutCommand; }
        }
        private ICommand _proceedScanQRCommand;
        public ICommand ProceedScanQRCommand
        {
            set
            {
                if (Equals(_proceedScanQRCommand, value))
                    return;

                _proceedScanQRCommand = value;
                RaisePropertyChanged("ProceedScanQRCommand");
            }
            get { return _proceedScanQRCommand; }
        }
        private ICommand _contactHelpCenterCommand;
        public ICommand ContactHelpCenterCommand
        {
            set
            {
                if (Equals(_contactHelpCenterCommand, value))
                    return;

                _contactHelpCenterCommand = value;
                RaisePropertyChanged("ContactHelpCenterCommand");
            }
            get { return _contactHelpCenterCommand; }
        }
        #endregion

        private string _rentalStatusTitle;
        /// <summary>
        /// Holds either a localized resource text or an ETA window such as "ETA 09:06 AM - 09:12
        /// AM", depending on which status branch SetStatus takes.
        /// </summary>
        public string RentalStatusTitle
        {
            set
            {
                if (string.Equals(_rentalStatusTitle, value, StringComparison.Ordinal))
                    return;

                _rentalStatusTitle = value;
                RaisePropertyChanged("RentalStatusTitle");
            }
            get { return _rentalStatusTitle; }
        }
        private string _rentalStatusDesc;
        public string RentalStatusDesc
        {
            set
            {
                if (string.Equals(_rentalStatusDesc, value, StringComparison.Ordinal))
                    return;

                _rentalStatusDesc = value;
                RaisePropertyChanged("RentalStatusDesc");
            }
            get { return _rentalStatusDesc; }
        }
        private string _rentalStatusImage;
        public string RentalStatusImage
        {
            set
            {
                if (string.Equals(_rentalStatusImage, value, StringComparison.Ordinal))
                    return;

                _rentalStatusImage = value;
                RaisePropertyChanged("RentalStatusImage");
            }
            get { return _rentalStatusImage; }
        }

        private CarRentalFulfillmentStatus _status;
        public CarRentalFulfillmentStatus Status
        {
            set
            {
                if (_status == value)
                    return;

                _status = value;
                RaisePropertyChanged("Status");
            }
            get { return _status; }
        }

        private TripViewModel _rental = new TripViewModel();
        /// <summary>
        /// Starts as an empty trip, so reads of its members before Init supplies a trip do not
        /// dereference null.
        /// </summary>
        public TripViewModel Rental
        {
            set
            {
                if (Equals(_rental, value))
                    return;

                _rental = value;
                RaisePropertyChanged("Rental");
            }
            get { return _rental; }
        }

        private bool _isShowingFullDesc;
        /// <summary>
        /// Flipped by HideShowMoreDetailsAsync only after the arrow animation has finished.
        /// </summary>
        public bool IsShowingFullDesc
        {
            set
            {
                if (_isShowingFullDesc == value)
                    return;

                _isShowingFullDesc = value;
                RaisePropertyChanged("IsShowingFullDesc");
            }
            get { return _isShowingFullDesc; }
        }

        private bool _isDasherFound;
        public bool IsDasherFound
        {
            set
            {
                if (_isDasherFound == value)
                    return;

                _isDasherFound = value;
                RaisePropertyChanged("IsDasherFound");
            }
            get { return _isDasherFound; }
        }

        private bool _isSessionEnded;
        /// <summary>
        /// SetStatus sets this to true for the returning and ended statuses; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool IsSessionEnded
        {
            set
            {
                if (_isSessionEnded == value)
                    return;

                _isSessionEnded = value;
                RaisePropertyChanged("IsSessionEnded");
            }
            get { return _isSessionEnded; }
        }

        private bool _isDasherDelivery;
        public bool IsDasherDelivery
        {
            set
            {
                if (_isDasherDelivery == value)
                    return;

                _isDasherDelivery = value;
                RaisePropertyChanged("IsDasherDelivery");
            }
            get { return _isDasherDelivery; }
        }

        private bool _isEnableProceed;
        /// <summary>
        /// SetStatus sets this to true in only two cases: status DasherStartReturning, and status
        /// RentalSessionEnd with a self-pickup return.
        /// </summary>
        public bool IsEnableProceed
        {
            set
            {
                if (_isEnableProceed == value)
                    return;

                _isEnableProceed = value;
                RaisePropertyChanged("IsEnableProceed");
            }
            get { return _isEnableProceed; }
        }

        /// <summary>
        /// Ticks every 1000 ms once SetStatus attaches Timer_Elapsed and starts it. A
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so RemainingTime's change
        /// notifications come from off the UI thread.
        /// </summary>
        private Timer _timer = new Timer(1000);

        private string _remainingTime;
        /// <summary>
        /// Formatted as hours:minutes:seconds. The hours part can exceed 24 because whole days are
        /// folded into it.
        /// </summary>
        public string RemainingTime
        {
            set
            {
                if (string.Equals(_remainingTime, value, StringComparison.Ordinal))
                    return;

                _remainingTime = value;
                RaisePropertyChanged("RemainingTime");
            }
            get { return _remainingTime; }
        }

        private string _roleName;
        /// <summary>
        /// Set by SetStatus: Guest when the return method is self pickup, Runner for any other
        /// method.
        /// </summary>
        public string RoleName
        {
            set
            {
                if (string.Equals(_roleName, value, StringComparison.Ordinal))
                    return;

                _roleName = value;
                RaisePropertyChanged("RoleName");
            }
            get { return _roleName; }
        }

        public RentalSessionPageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;

            CallCommand = new Command(async () => await CallAsync());
            CallCustomerCommand = new Command(async () => await CallCustomerAsync());
            ViewDeliveryDetailsCommand = new Command(async () => await ViewDeliveryDetailsAsync());
            HideShowMoreDetailsCommand = new Command(async () => await HideShowMoreDetailsAsync());
            ProceedScanQRCommand = new Command(async () => await ProceedScanQRAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            // The command parameter must be a CarImageViewModel; the cast throws for any other
            // type.
            PopImageLayoutCommand = new Command<object>(async (object image) => await PopImageLayoutAsync((CarImageViewModel)image));
            // Calls ToString on the parameter, so a null parameter throws inside the command.
            PopImageCommand = new Command<object>(async (object CarImageUrl) => await PopImageAsync(CarImageUrl.ToString()));
            // The guest and dasher commands take their photo URLs from Rental, not from the
            // command parameter.
            PopGuestCommand = new Command<object>(async (object CustomerPhotoUrl) => await PopGuestAsync(Rental.CustomerPhotoUrl.ToString()));
            PopDasherCommand = new Command<object>(async (object DasherPhotoUrl) => await PopDasherAsync(Rental.DasherPhotoUrl.ToString()));
        }

        /// <summary>
        /// Only a TripViewModel replaces Rental; a null parameter or one of another type keeps the
        /// current trip.
        /// </summary>
        public async override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                var trip = initData as TripViewModel;
                if (trip != null)
                    Rental = trip;
            }
        }

        #region life cycle
        /// <summary>
        /// SetStatus runs only on the first appearance. Its task is not awaited, so the page shows
        /// while the status request is still running. IsFirstLoad is cleared at once, so later
        /// appearances neither query again nor attach another timer handler.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                var task = SetStatus();
                IsFirstLoad = false;
            }
        }
        #endregion

        #region Contact help center
        /// <summary>
        /// Any exception from contacting the help center is swallowed.
        /// </summary>
        async Task ContactHelpCenterAsync()
        {
            try
            {
                await Utils.ContactHelpCenterAsync();
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region proceed scan QR
        /// <summary>
        /// If camera permission is denied, this returns before IsPressEnabled is checked or
        /// changed. The IsPressEnabled guard then blocks repeated taps until the scan and update
        /// have finished.
        /// </summary>
        async Task ProceedScanQRAsync()
        {
            var check = await PermissionUtils.IsCameraPermissionGranted();
            if (!check)
            {
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            var scanner = new MobileBarcodeScanner();
            var result = await scanner.Scan();

            // Check for cancellation
            if (result is null)
            {
                // Set the button as enabled so user can click again
                IsPressEnabled = true;
                return;
            }

            // The loading popup stays open for the whole service call and is hidden whether the
            // update succeeds or not.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            var request = new UpdateRentalDTO();
            request.QRCode = result.Text;
            request.RentalRole = RentalRole.Host;
            // The status posted depends on how the car is returned. Delivery with the owner
            // delivering gives GuestDropOffQRScanned. Any other non-self-pickup method, such as
            // delivery by dasher, gives DasherReturnDropOffQRScanned. Self pickup gives
            // GuestDropOffQRScanned.
            if (Rental.ReturnMethod != CarPickupMethod.SelfPickup)
            {
                if (Rental.ReturnMethod == CarPickupMethod.Delivery && Rental.CarReturnOption == CarDeliveryOption.OwnerDelivery)
                {
                    request.RentalStatus = RentalStatus.GuestDropOffQRScanned;
                }
                else
                {
                    request.RentalStatus = RentalStatus.DasherReturnDropOffQRScanned;
                }
            }
            else
            {
                request.RentalStatus = RentalStatus.GuestDropOffQRScanned;
            }

            request.CarRentalRequestId = Rental.CarRentalRequestId;

            var result1 = await _pickupReturnService.UpdateCarRentalStatus(request);

            await PopupUtils.HideLoadingPopupAsync();

            if (result1)
            {
                // The local trip takes the new status before it is passed on, so the next page
                // receives the scanned status.
                Rental.RentalStatus = request.RentalStatus;
                // Rental is passed as the next page model's init data.
                await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(Rental, false, true);
                // Runs after the push, so the new page is already on the stack when this page is
                // removed.
                RemovePageBefore();
            }

            // Set the button as enabled so user can click again
            IsPressEnabled = true;
        }

        /// <summary>
        /// Removes the first RentalSessionPage from two stacks: the current page's own navigation
        /// stack, and the navigation of the first page on that stack. A stack that is null or holds
        /// no such page is left alone.
        /// </summary>
        void RemovePageBefore()
        {
            var bottomlevelNavigation = CurrentPage.Navigation;
            var parentNavigaion = CurrentPage.Navigation?.NavigationStack.FirstOrDefault()?.Navigation;

            if (parentNavigaion != null && parentNavigaion.NavigationStack.Any(x => x is RentalSessionPage))
            {
                parentNavigaion.RemovePage(parentNavigaion.NavigationStack.FirstOrDefault(x => x is RentalSessionPage));
            }

            if (bottomlevelNavigation != null && bottomlevelNavigation.NavigationStack.Any(x => x is RentalSessionPage))
            {
                bottomlevelNavigation.RemovePage(bottomlevelNavigation.NavigationStack.FirstOrDefault(x => x is RentalSessionPage));
            }
        }
        #endregion

        /// <summary>
        /// Chooses the role name from the return method, fetches the server's current status, and
        /// maps it to one of four branches. Any status outside these branches leaves the title,
        /// description, image and flags unchanged.
        /// </summary>
        async Task SetStatus()
        {
            if (Rental.ReturnMethod == CarPickupMethod.SelfPickup)
            {
                RoleName = AppResources.Guest;
            }
            else
            {
                RoleName = AppResources.Runner;
            }

            var request = new GetRentalStatusDTO();
            request.CarRentalRequestId = Rental.CarRentalRequestId;
            var result = await _pickupReturnService.GetCurrentRentalStatus(request);

            // These four statuses count as an active rental session: the countdown starts and the
            // "being rented" title and image are shown.
            if (result == RentalStatus.RentalSessionStart ||
                result == RentalStatus.HostUploadedDropOffPhoto ||
                result == RentalStatus.DasherDropOffQRScanned ||
                result == RentalStatus.DasherUploadedDropOffPhoto)
            {
                _timer.Elapsed += Timer_Elapsed;
                _timer.Start();
                RentalStatusTitle = AppResources.YourCarBeingRented;
                RentalStatusImage = "ic_rental_start";

                // IsDasherDelivery is set only when a return option is present and it is
                // DasherDelivery.
                if (Rental.CarReturnOption.HasValue)
                {
                    if (Rental.CarReturnOption == CarDeliveryOption.DasherDelivery)
                    {
                        IsDasherDelivery = true;
                    }
                }
            }
            else if (result == RentalStatus.DasherStartReturning)
            {
                // For DasherStartReturning, the title is the ETA window from CalculateETA, or the
                // "runner getting ready" text when no window can be computed.
                IsSessionEnded = true;
                RentalStatusDesc = AppResources.RunnerCollectedCar;
                RentalStatusTitle = await CalculateETA();
                RentalStatusImage = "ic_returning_car";
                IsEnableProceed = true;
                IsDasherDelivery = true;
            }
            else if (result == RentalStatus.DasherDepartedToGuest)
            {
                // For DasherDepartedToGuest, the existence of a RentalSessionEnd log entry decides
                // the branch. With no entry, the session is still treated as running and the
                // countdown starts. With an entry, the page shows the runner on the way to collect
                // the car. In both cases IsDasherDelivery is set.
                var logRequest = new GetCarRequestStatusLogDTO();
                logRequest.CarRentalRequestId = Rental.CarRentalRequestId;
                logRequest.RentalStatus = RentalStatus.RentalSessionEnd;
                var log = await _pickupReturnService.GetCarRequestStatusLog(logRequest);
                if (log == null)
                {
                    _timer.Elapsed += Timer_Elapsed;
                    _timer.Start();
                    RentalStatusTitle = AppResources.YourCarBeingRented;
                    RentalStatusImage = "ic_rental_start";
                }
                else
                {
                    IsSessionEnded = true;
                    RentalStatusDesc = AppResources.RunnerGoingPickupCar;
                    RentalStatusImage = "ic_runner_collect_car";
                }
                IsDasherDelivery = true;
            }
            else if (result == RentalStatus.RentalSessionEnd)
            {
                IsSessionEnded = true;
                if (Rental.ReturnMethod == CarPickupMethod.SelfPickup)
                {
                    RentalStatusDesc = AppResources.GuestReturningCar;
                    // A self-pickup return shows a fixed 15-minute window from the rental end
                    // time. For example, an end time of 14:00 gives "ETA 02:00 PM - 02:15 PM".
                    RentalStatusTitle = "ETA " + Rental.EndTime.ToString("hh:mm tt") + " - " + Rental.EndTime.AddMinutes(15).ToString("hh:mm tt");
                    RentalStatusImage = "ic_returning_car";
                    IsEnableProceed = true;
                }
                else
                {
                    // Any return method other than self pickup shows the runner going to collect
                    // the car, with no ETA.
                    IsDasherDelivery = true;
                    RentalStatusDesc = AppResources.BookingSessionEnded;
                    RentalStatusTitle = AppResources.RunnerGoingCollectCar;
                    RentalStatusImage = "ic_runner_collect_car";
                }
            }
        }

        /// <summary>
        /// Builds an arrival window only when both return coordinates are present and a
        /// DasherStartReturning log entry exists. Otherwise it returns the "runner getting ready"
        /// text. The distance runs from the car's current location to the return point.
        /// </summary>
        async Task<string> CalculateETA()
        {
            if (Rental.CarReturnLatitude.HasValue && Rental.CarReturnLongitude.HasValue)
            {
                var logRequest = new GetCarRequestStatusLogDTO();
                logRequest.RentalStatus = RentalStatus.DasherStartReturning;
                logRequest.CarRentalRequestId = Rental.CarRentalRequestId;
                var log = await _pickupReturnService.GetCarRequestStatusLog(logRequest);

                if (log == null)
                {
                    return AppResources.RunnerGettingReady;
                }

                // Location.CalculateDistance gives the great-circle distance between the two
                // coordinate pairs, here in kilometres.
                var distanceInKm = Location.CalculateDistance(Rental.CarCurrentLocationLatitude, Rental.CarCurrentLocationLongitude, (double)Rental.CarReturnLatitude, (double)Rental.CarReturnLongitude, DistanceUnits.Kilometers);
                // Each kilometre counts as 1.5 to 3 minutes. For example, 10 km gives a window 15
                // to 30 minutes after the logged start of the return (a server time, in UTC).
                var lowerBoundMin = distanceInKm * 1.5;
                var upperBoundMin = distanceInKm * 3;

                DateTime dtLower = log.StatusDateTime.ToLocalTime().AddMinutes(lowerBoundMin);
                DateTime dtUpper = log.StatusDateTime.ToLocalTime().AddMinutes(upperBoundMin);

                // "hh:mm tt" gives a 12-hour clock with an AM/PM marker. For example, 4 km gives 6
                // to 12 minutes, so a logged start of 09:00 local time gives "ETA 09:06 AM - 09:12
                // AM".
                return "ETA " + dtLower.ToString("hh:mm tt") + " - " + dtUpper.ToString("hh:mm tt");
            }
            else
            {
                return AppResources.RunnerGettingReady;
            }
        }

        /// <summary>
        /// The remaining time is measured from the local DateTime.Now to Rental.EndTime. Once the
        /// end time has passed, the display shows zero and the timer stops, so no further ticks
        /// update it.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TimeSpan remainingTime = Rental.EndTime - DateTime.Now;

            if (remainingTime.TotalSeconds <= 0)
            {
                RemainingTime = "0:00:00";
                _timer.Stop();
                return;
            }

            // Days are folded into the hours so that a long rental still reads correctly. For
            // example, 1 day 2 h 3 min 4 s remaining gives "26:03:04".
            int totalHours = remainingTime.Days * 24 + remainingTime.Hours;

            RemainingTime = totalHours.ToString("00") + ":" + remainingTime.Minutes.ToString("00") + ":" + remainingTime.Seconds.ToString("00");
        }

        #region image pop
        /// <summary>
        /// Opens the image through the Rg.Plugins.Popup popup stack, guarded by IsPressEnabled. The
        /// three methods below push ImagePopupPage as an ordinary page onto the navigation stack
        /// and have no guard.
        /// </summary>
        async Task PopImageLayoutAsync(CarImageViewModel image)
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ImagePopupPage(image.ImageUrl));
            IsPressEnabled = true;
        }

        async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        async Task PopGuestAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        async Task PopDasherAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        void InitiateImageList()
        {
        }
        #endregion

        #region extend normal description
        /// <summary>
        /// Expects CurrentPage to be a RentalSessionPage, whose _downArrow it animates over 250 ms.
        /// Expanding turns the arrow to -180 degrees and collapsing turns it back to 0. The flag
        /// flips only after the animation completes, and IsPressEnabled blocks taps while it runs.
        /// </summary>
        async Task HideShowMoreDetailsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            var currentPage = CurrentPage as RentalSessionPage;
            if (IsShowingFullDesc)
            {
                await currentPage._downArrow.RotateTo(0, 250);
            }
            else
            {
                await currentPage._downArrow.RotateTo(-180, 250);
            }

            IsShowingFullDesc = !IsShowingFullDesc;
            IsPressEnabled = true;
        }
        #endregion

        #region dasher action
        /// <summary>
        /// On iOS the stored dasher number follows "tel:" directly; on other platforms a "+" is
        /// inserted before it. Any exception from the launch is swallowed.
        /// </summary>
        async Task CallAsync()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Launcher.OpenAsync("tel:" + Rental.DasherPhoneNumber);
                }
                else
                {
                    await Launcher.OpenAsync("tel:+" + Rental.DasherPhoneNumber);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region customer action
        /// <summary>
        /// Dials the customer's number with the same platform rule as CallAsync: no "+" on iOS, a
        /// "+" prefix elsewhere. Failures are swallowed.
        /// </summary>
        async Task CallCustomerAsync()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Launcher.OpenAsync("tel:" + Rental.CustomerPhoneNumber);
                }
                else
                {
                    await Launcher.OpenAsync("tel:+" + Rental.CustomerPhoneNumber);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        async Task ViewDeliveryDetailsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            IsPressEnabled = true;
        }

        #region life cycle
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
        }
        #endregion
    }
}
