/*
 * Shows a past or outstanding trip with its fee breakdown. Init accepts a TripViewModel or builds
 * one from an OutstandingPaymentViewModel. Each appearance reloads the fees for that rental
 * request into TripDetail. Commands open the review page and a full-size image.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class JourneyDetailsPageModel : BasePageModel
    {
        readonly IRenterService _renterService;

        public ICommand RateExperienceCommand 
        { 
            get => _rateExperienceCommand;
            set 
            {
                if (Equals(_rateExperienceCommand, value))
                {
                    return;
                }

                _rateExperienceCommand = value;
                RaisePropertyChanged(nameof(RateExperienceCommand));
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

        public bool IsCancelled 
        {
            get => _isCancelled;
            set 
            {
                if (_isCancelled == value)
                {
                    return;
                }

                _isCancelled = value;
                RaisePropertyChanged(nameof(IsCancelled));
            }
        }

        private ICommand _rateExperienceCommand;
        private ICommand _popImageCommand;
        private TripViewModel _tripViewModel;
        private bool _isCancelled;
        /// <summary>
        /// Created up front so bindings and Init can write into it before the server data arrives.
        /// </summary>
        private RentalDetailsDTO _tripDetail = new RentalDetailsDTO();

        public JourneyDetailsPageModel(IRenterService renterService)
        {
            _renterService = renterService;
            RateExperienceCommand = new Command(async () => await RateExperienceAsync());
            // The parameter's ToString() is used as the image URL.
            PopImageCommand = new Command(async (imageUrl) => await PopImageAsync(imageUrl.ToString()));
        }

        /// <summary>
        /// Opens the review page in history mode for this trip, guarded by IsPressEnabled against
        /// double taps.
        /// </summary>
        async Task RateExperienceAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            ReviewPageViewModel vm = new ReviewPageViewModel();
            vm.TripViewModel = TripViewModel;
            vm.IsFromHistory = true;
            await CoreMethods.PushPageModel<RenterWriteReviewPageModel>(vm);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Pushes the image page onto the normal navigation stack without the press guard used
        /// elsewhere.
        /// </summary>
        async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new LorbeTra.Mobile.Page.PopupPages.ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Skipped when there is no trip or its request id is 0 or less; a null TripViewModel makes
        /// the comparison false.
        /// </summary>
        async Task GetJourneyDetail()
        {
            //call API
            if (TripViewModel?.CarRentalRequestId>0)
            {
                var result = await _renterService.GetJourneyDetail(TripViewModel.CarRentalRequestId);

                //bind data
                TripDetail.GrandTotal = Utils.RoundingPriceAmount(result.GrandTotal);
                // Fields are written into the existing TripDetail object, so the TripDetail setter
                // is not called and raises no change notification for the property itself.
                TripDetail.EntryFee = Utils.RoundingPriceAmount(result.EntryFee);
                TripDetail.TravelFee = Utils.RoundingPriceAmount(result.TravelFee);
                TripDetail.DeliveryFee = Utils.RoundingPriceAmount(result.DeliveryFee);
                TripDetail.TimeExtensionFee = Utils.RoundingPriceAmount(result.TimeExtensionFee);
                TripDetail.SCDW = Utils.RoundingPriceAmount(result.SCDW);
                TripDetail.LateReturnPenalty = Utils.RoundingPriceAmount(result.LateReturnPenalty);
                TripDetail.ExcessTravelMileage = Utils.RoundingPriceAmount(result.ExcessTravelMileage);
                // Overrides the review flag seeded in Init with the server value.
                TripDetail.IsReviewMade = result.IsReviewMade;
                TripDetail.MileageTravelled = result.MileageTravelled;
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is TripViewModel vm)
            {
                this.TripViewModel = vm;
                // Seeds the review flag before the detail request returns, so the review button
                // state is right at once.
                this.TripDetail.IsReviewMade = vm.IsRenterReviewed;
                // Auto-cancelled, admin-cancelled and rejected requests all count as cancelled.
                this.IsCancelled = TripViewModel.CarRentalRequestStatus == CarRentalRequestStatus.AutoCancelled
                    || TripViewModel.CarRentalRequestStatus == CarRentalRequestStatus.AdminCancel
                    || TripViewModel.CarRentalRequestStatus == CarRentalRequestStatus.Rejected;
            }
            else if (initData is OutstandingPaymentViewModel payment)
            {
                // Outstanding payments carry their own trip fields, copied into a new
                // TripViewModel; IsCancelled is left false and the review flag comes only from the
                // server.
                TripViewModel = new TripViewModel();
                TripViewModel.OwnerPhotoUrl = payment.CarOwnerPhotoUrl;
                TripViewModel.PlateNumber = payment.CarPlateNumber;
                TripViewModel.StartTime = payment.RentalStartTime;
                TripViewModel.EndTime = payment.RentalEndTime;
                TripViewModel.CarDisplayName = payment.CarDisplayName;
                TripViewModel.CarImageUrl = payment.CarPhotoUrl;
                TripViewModel.OwnerName = payment.CarOwnerName;
                TripViewModel.CarReturnAddress = payment.CarReturnAddress;
                TripViewModel.CarDeliveryAddress = payment.CarDeliveryAddress;
                TripViewModel.CollectRemarks = payment.CollectRemarks;
                TripViewModel.ReturnRemarks = payment.ReturnRemarks;
                TripViewModel.PickupMethod = payment.PickupMethod;
                TripViewModel.ReturnMethod = payment.ReturnMethod;
                TripViewModel.CarRentalRequestId = payment.CarRentalRequestId;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Fetched on every appearance, so fees and review state follow changes made on pages
            // opened from here.
            await GetJourneyDetail();
        }
    }
}
