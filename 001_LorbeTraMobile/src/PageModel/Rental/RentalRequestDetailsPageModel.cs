/*
 * Shows a car owner one rental request and lets them accept or reject it, report a finished trip,
 * open photos and open guest profiles. Init takes either a TripViewModel, whose status sets the
 * ongoing, cancelled and completed flags, or an OutstandingPaymentViewModel, whose fields are
 * copied into a new TripViewModel and which sets no flags. Each time the view appears, the owner
 * report status is fetched for completed trips, then journey amounts net of the platform share are
 * loaded into TripDetail. Accept, reject and report share the IsPressEnabled guard, so a second
 * tap is ignored while one is still running. Remarks typed by the owner go out with an accept, or
 * onto Rental before the delivery page.
 */
using System;
using FreshMvvm;

// Local references
using LorbeTra.Mobile.Abstractions;
using System.Windows.Input;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Page.PopupPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using LorbeTra.Mobile.Resources.Language;
using System.Threading.Tasks;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Services;
using LorbeTra.Mobile.DTO.Rental;

using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.PageModel.Trips;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class RentalRequestDetailsPageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;
        private readonly IRenterService _renterService;
        private readonly ICarService _carService;
        private readonly IPickupReturnService _pickupReturnService;

        private ICommand _acceptCommand;
        public ICommand AcceptCommand
        {
            get => _acceptCommand;
            set
            {
                if(Equals(_acceptCommand, value))
                {
                    return;
                }
                _acceptCommand = value;
                RaisePropertyChanged(nameof(AcceptCommand));
            }
        }

        private ICommand _rejectCommand;
        public ICommand RejectCommand
        {
            get => _rejectCommand;
            set
            {
                if(Equals(_rejectCommand, value))
                {
                    return;
                }
                _rejectCommand = value;
                RaisePropertyChanged(nameof(RejectCommand));
            }
        }

        private ICommand _makeReportCommand;
        public ICommand MakeReportCommand
        {
            get => _makeReportCommand;
            set
            {
                if (Equals(_makeReportCommand, value))
                {
                    return;
                }
                _makeReportCommand = value;
                RaisePropertyChanged(nameof(MakeReportCommand));
            }
        }

        private ICommand _getOwnerReportStatusCommand;
        public ICommand GetOwnerReportStatusCommand
        {
            get => _getOwnerReportStatusCommand;
            set
            {
                if (Equals(_getOwnerReportStatusCommand, value))
                {
                    return;
                }
                _getOwnerReportStatusCommand = value;
                RaisePropertyChanged(nameof(GetOwnerReportStatusCommand));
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

        private ICommand _popCustomerImageCommand;
        public ICommand PopCustomerImageCommand
        {
            get => _popCustomerImageCommand;
            set
            {
                if (Equals(_popCustomerImageCommand, value))
                {
                    return;
                }
                _popCustomerImageCommand = value;
                RaisePropertyChanged(nameof(PopCustomerImageCommand));
            }
        }

        private ICommand _goToListGuestProfile;
        public ICommand GoToListGuestProfileCommand
        {
            get => _goToListGuestProfile;
            set
            {
                if (Equals(_goToListGuestProfile, value))
                {
                    return;
                }
                _goToListGuestProfile = value;
                RaisePropertyChanged(nameof(GoToListGuestProfileCommand));
            }
        }

        /// <summary>
        /// The request every command works on. Only GetJourneyDetail checks it for null, so the
        /// other commands rely on Init having set it.
        /// </summary>
        private TripViewModel _rental;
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
        /// IsOngoing, IsCancelled and IsCompleted are set only in Init, and only for a
        /// TripViewModel; there exactly one of the three is true.
        /// </summary>
        private bool _isOngoing;
        public bool IsOngoing
        {
            get => _isOngoing;
            set
            {
                if (_isOngoing == value)
                    return;
                _isOngoing = value;
                RaisePropertyChanged(nameof(IsOngoing));
            }
        }

        private bool _isCompleted;
        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                if (_isCompleted == value)
                    return;
                _isCompleted = value;
                RaisePropertyChanged(nameof(IsCompleted));
            }
        }

        private bool _isCancelled;
        public bool IsCancelled
        {
            get => _isCancelled;
            set
            {
                if (_isCancelled == value)
                    return;
                _isCancelled = value;
                RaisePropertyChanged(nameof(IsCancelled));
            }
        }

        /// <summary>
        /// Starts as an empty object so Init can write IsReviewMade before any load.
        /// GetJourneyDetail then overwrites its fields in place and does not replace the object.
        /// </summary>
        private RentalDetailsDTO _tripDetail = new RentalDetailsDTO();
        public RentalDetailsDTO TripDetail
        {
            get => _tripDetail;
            set
            {
                if (Equals(_tripDetail, value))
                {
                    return;
                }
                _tripDetail = value;
                RaisePropertyChanged(nameof(TripDetail));
            }
        }

        /// <summary>
        /// Typed by the owner. Sent in the accept response, or copied onto Rental when pickup or
        /// return uses delivery.
        /// </summary>
        private string _hostCollectRemarks;
        public string HostCollectRemarks
        {
            get => _hostCollectRemarks;
            set
            {
                if (Equals(_hostCollectRemarks, value))
                {
                    return;
                }
                _hostCollectRemarks = value;
                RaisePropertyChanged(nameof(HostCollectRemarks));
            }
        }

        private string _hostReturnRemarks;
        public string HostReturnRemarks
        {
            get => _hostReturnRemarks;
            set
            {
                if (Equals(_hostReturnRemarks, value))
                {
                    return;
                }
                _hostReturnRemarks = value;
                RaisePropertyChanged(nameof(HostReturnRemarks));
            }
        }

        /// <summary>
        /// True while the owner has not reported the trip yet. It is refreshed only when the view
        /// appears for a completed trip.
        /// </summary>
        private bool _isValidToReport;
        public bool IsValidToReport
        {
            get => _isValidToReport;
            set
            {
                if (_isValidToReport == value)
                    return;
                _isValidToReport = value;
                RaisePropertyChanged(nameof(IsValidToReport));
            }
        }

        public RentalRequestDetailsPageModel(ICarOwnerService carOwnerService, IRenterService renterService, ICarService carService, IPickupReturnService pickupReturnService)
        {
            _carOwnerService = carOwnerService;
            _renterService = renterService;
            _carService = carService;
            _pickupReturnService = pickupReturnService;

            AcceptCommand = new Command(async () => await AcceptAsync());
            RejectCommand = new Command(async () => await RejectAsync());
            MakeReportCommand = new Command(async () => await MakeReportAsync());
            GetOwnerReportStatusCommand = new Command(async () => await GetOwnerReportStatusAsync());
            // The command parameter is ignored here; the image always comes from
            // Rental.CarImageUrl.
            PopImageCommand = new Command<object>(async (CarImageUrl) => await PopImageAsync(Rental.CarImageUrl.ToString()));
            // ToString is called on the parameter, so these two commands need a non-null
            // parameter.
            PopCustomerImageCommand = new Command<object>(async (CustomerPhotoUrl) => await PopImageAsync(CustomerPhotoUrl.ToString()));
            GoToListGuestProfileCommand = new Command<object>(async (CarRentalRequestId) => await GoToListGuestProfileAsync(CarRentalRequestId.ToString()));
        }

        /// <summary>
        /// Sends only the request id. The report button is allowed exactly when the service says
        /// the owner has not reported yet.
        /// </summary>
        private async Task GetOwnerReportStatusAsync()
        {
            GetRentalStatusDTO getRentalStatusDTO = new GetRentalStatusDTO();
            getRentalStatusDTO.CarRentalRequestId = Rental.CarRentalRequestId;

            RentalImageReviewStatusDTO uploadImage = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(getRentalStatusDTO);
            IsValidToReport = !uploadImage.IsOwnerReported;
        }

        private async Task MakeReportAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // IsPressEnabled comes back only after the push's await returns.
            await CoreMethods.PushPageModel<HostComplaintPageModel>(Rental);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Runs only when Rental is set and its id is above zero, since a null Rental makes the
        /// comparison false. It loads the fee fraction first, then the journey. Entry, travel and
        /// time-extension fees are cut by that fraction; the other amounts are only rounded.
        /// Example: fraction 0.15, entry 100, travel 40, delivery 10, extension 0 gives 85 and 34,
        /// and OwnerEarning 85 + 34 + 10 + 0 = 129 before rounding.
        /// </summary>
        private async Task GetJourneyDetail()
        {
            if(Rental?.CarRentalRequestId > 0)
            {
                decimal platformFees = await GetPlatformFees();
                RentalDetailsDTO tripDetail = await _renterService.GetJourneyDetail(Rental.CarRentalRequestId);

                TripDetail.EntryFee = Utils.RoundingPriceAmount(tripDetail.EntryFee - tripDetail.EntryFee * platformFees);
                TripDetail.TravelFee = Utils.RoundingPriceAmount(tripDetail.TravelFee - tripDetail.TravelFee * platformFees);
                TripDetail.TimeExtensionFee = Utils.RoundingPriceAmount(tripDetail.TimeExtensionFee - tripDetail.TimeExtensionFee * platformFees);
                TripDetail.SCDW = Utils.RoundingPriceAmount(tripDetail.SCDW);
                TripDetail.LateReturnPenalty = Utils.RoundingPriceAmount(tripDetail.LateReturnPenalty);
                TripDetail.ExcessTravelMileage = Utils.RoundingPriceAmount(tripDetail.ExcessTravelMileage);
                TripDetail.IsReviewMade = tripDetail.IsReviewMade;
                TripDetail.MileageTravelled = tripDetail.MileageTravelled;
                TripDetail.DeliveryFee = Utils.RoundingPriceAmount(tripDetail.DeliveryFee);
                // Adds the values already rounded in TripDetail. SCDW, late return penalty and
                // excess mileage are not part of the owner's earning.
                TripDetail.OwnerEarning = Utils.RoundingPriceAmount(TripDetail.EntryFee + TripDetail.TravelFee + TripDetail.DeliveryFee + TripDetail.TimeExtensionFee);
            }
        }

        /// <summary>
        /// Turns the percentage from the car service into a fraction, e.g. 15 becomes 0.15. A
        /// missing value gives 0, so fees pass through undiscounted.
        /// </summary>
        private async Task<decimal> GetPlatformFees()
        {
            decimal? platformfees = await _carService.GetCarPlatformFees(Rental.CarRentalRequestId);

            if (!platformfees.HasValue)
                return 0;

            return platformfees.Value / 100;
        }

        /// <summary>
        /// A null or unrecognised initData leaves Rental null and all flags false.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                if (initData is TripViewModel tripViewModel)
                {
                    Rental = tripViewModel;
                    // Pending or Accepted counts as ongoing. AutoCancelled, AdminCancel or
                    // Rejected counts as cancelled. Any other status counts as completed.
                    IsOngoing = Rental.CarRentalRequestStatus == CarRentalRequestStatus.Pending || Rental.CarRentalRequestStatus == CarRentalRequestStatus.Accepted;
                    IsCancelled = Rental.CarRentalRequestStatus == CarRentalRequestStatus.AutoCancelled || Rental.CarRentalRequestStatus == CarRentalRequestStatus.AdminCancel || Rental.CarRentalRequestStatus == CarRentalRequestStatus.Rejected;
                    IsCompleted = !IsOngoing && !IsCancelled;
                    // Shown until GetJourneyDetail replaces it with the server's value.
                    TripDetail.IsReviewMade = tripViewModel.IsRenterReviewed;
                }
                else if(initData is OutstandingPaymentViewModel outstandingPaymentViewModel)
                {
                    // The request status is not copied here, so the flags stay false and the
                    // report status is never fetched for this path.
                    Rental = new TripViewModel();
                    Rental.OwnerPhotoUrl = outstandingPaymentViewModel.CarOwnerPhotoUrl;
                    Rental.PlateNumber = outstandingPaymentViewModel.CarPlateNumber;
                    Rental.StartTime = outstandingPaymentViewModel.RentalStartTime;
                    Rental.EndTime = outstandingPaymentViewModel.RentalEndTime;
                    Rental.CarDisplayName = outstandingPaymentViewModel.CarDisplayName;
                    Rental.CarImageUrl = outstandingPaymentViewModel.CarPhotoUrl;
                    Rental.OwnerName = outstandingPaymentViewModel.CarOwnerName;
                    Rental.CarReturnAddress = outstandingPaymentViewModel.CarReturnAddress;
                    Rental.CarDeliveryAddress = outstandingPaymentViewModel.CarDeliveryAddress;
                    Rental.CollectRemarks = outstandingPaymentViewModel.CollectRemarks;
                    Rental.ReturnRemarks = outstandingPaymentViewModel.ReturnRemarks;
                    Rental.PickupMethod = outstandingPaymentViewModel.PickupMethod;
                    Rental.ReturnMethod = outstandingPaymentViewModel.ReturnMethod;
                    Rental.CarRentalRequestId = outstandingPaymentViewModel.CarRentalRequestId;
                }
            }
        }

        /// <summary>
        /// Nothing is sent unless the penalty popup closes with true. The loading popup is hidden
        /// before the result is checked. On a failed update the page stays as it is, and the guard
        /// is released in every case.
        /// </summary>
        private async Task RejectAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            var popup = new PenaltyPopupPage();
            await PopupNavigation.Instance.PushAsync(popup);
            var result = await popup.PopupClosedTask;
            if (result)
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");

                ResponseCarRentalDTO responseCarRentalDTO = new ResponseCarRentalDTO();
                responseCarRentalDTO.CarRentalRequestId = Rental.CarRentalRequestId;
                responseCarRentalDTO.CarRentalRequestStatus = CarRentalRequestStatus.Rejected;
                var updateResult = await _carOwnerService.OwnerResponseCarRentalRequest(responseCarRentalDTO);

                await PopupUtils.HideLoadingPopupAsync();

                if (updateResult)
                {
                    await CoreMethods.PushPageModel<OwnerRejectBookingPageModel>();
                }
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// If either pickup or return uses delivery, no response is sent here. The remarks ride on
        /// Rental to DeliverCollectMethodPageModel, which continues the accept. Otherwise the owner
        /// confirms in a question popup, and a yes sends Accepted with both remarks.
        /// </summary>
        private async Task AcceptAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            if(Rental.PickupMethod == CarPickupMethod.Delivery || Rental.ReturnMethod == CarPickupMethod.Delivery)
            {
                Rental.HostCollectRemarks = HostCollectRemarks;
                Rental.HostReturnRemarks = HostReturnRemarks;

                await CoreMethods.PushPageModel<DeliverCollectMethodPageModel>(Rental);
            }
            else if(await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmAcceptBooking, AppResources.ConfirmationAccept, AppResources.Yes, AppResources.No, true))
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");

                ResponseCarRentalDTO responseCarRentalDTO = new ResponseCarRentalDTO();
                responseCarRentalDTO.CarRentalRequestId = Rental.CarRentalRequestId;
                responseCarRentalDTO.CarRentalRequestStatus = CarRentalRequestStatus.Accepted;
                responseCarRentalDTO.HostCollectRemarks = HostCollectRemarks;
                responseCarRentalDTO.HostReturnRemarks = HostReturnRemarks;
                var updateResult = await _carOwnerService.OwnerResponseCarRentalRequest(responseCarRentalDTO);

                await PopupUtils.HideLoadingPopupAsync();

                if (updateResult)
                {
                    await CoreMethods.PushPageModel<OwnerAcceptBookingPageModel>(Rental);
                }

            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// Pushed on the current page's navigation stack, not through PopupNavigation.
        /// </summary>
        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        private async Task PopCustomerImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Text that is not an integer opens nothing.
        /// </summary>
        private async Task GoToListGuestProfileAsync(string carRentalRequestId)
        {
            if (int.TryParse(carRentalRequestId, out int id))
            {
                await CoreMethods.PushPageModel<ListGuestProfilePageModel>(id);
            }
        }

        /// <summary>
        /// Order matters: the report status is fetched before the journey detail. Because this runs
        /// on every appearance, coming back from the complaint page refreshes IsValidToReport.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsCompleted)
            {
                await GetOwnerReportStatusAsync();
            }

            await GetJourneyDetail();
        }
    }
}
