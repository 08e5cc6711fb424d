using System;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using System.Windows.Input;
using LorbeTra.Mobile.Resources.Language;

namespace LorbeTra.Mobile.PageModel.Trips
{
    /// <summary>
    /// Page model for the end-of-trip screen: shows distance and total cost, then either submits a
    /// rating and review or skips it, and afterwards moves the rental on according to how the car
    /// is returned.
    /// </summary>
    public class RenterWriteReviewPageModel : BasePageModel
    {
        private readonly IRenterService _renterService;
        private readonly IPickupReturnService _pickupReturnService;

        private string _review;
        /// <summary>
        /// Rating starts at 5, so a renter who submits without touching the control sends a rating
        /// of 5.
        /// </summary>
        private float _rating = 5;
        private ICommand _submitReviewCommand;
        private ICommand _skipCommand;
        private ICommand _getDetailsCommand;
        private TripViewModel _tripViewModel;
        private string _mileageTravelled;
        private string _grandTotal;
        private bool _isSkipVisible;

        public float Rating
        {
            get => _rating;
            set
            {
                if (_rating == value)
                {
                    return;
                }
                _rating = value;
                RaisePropertyChanged(nameof(Rating));
            }
        }

        public string Review
        {
            get => _review;
            set
            {
                if (string.Equals(_review, value, StringComparison.Ordinal))
                {
                    return;
                }
                _review = value;
                RaisePropertyChanged(nameof(Review));
            }
        }

        public ICommand SubmitReviewCommand
        {
            get => _submitReviewCommand;
            set
            {
                if (Equals(_submitReviewCommand, value))
                {
                    return;
                }
                _submitReviewCommand = value;
                RaisePropertyChanged(nameof(SubmitReviewCommand));
            }
        }

        public ICommand SkipCommand
        {
            get => _skipCommand;
            set
            {
                if (Equals(_skipCommand, value))
                {
                    return;
                }
                _skipCommand = value;
                RaisePropertyChanged(nameof(SkipCommand));
            }
        }

        public ICommand GetDetailsCommand
        {
            get => _getDetailsCommand;
            set
            {
                if (Equals(_getDetailsCommand, value))
                {
                    return;
                }
                _getDetailsCommand = value;
                RaisePropertyChanged(nameof(GetDetailsCommand));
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

        public string MileageTravelled
        {
            get => _mileageTravelled;
            set
            {
                if (string.Equals(_mileageTravelled, value, StringComparison.Ordinal))
                {
                    return;
                }
                _mileageTravelled = value;
                RaisePropertyChanged(nameof(MileageTravelled));
            }
        }

        public string GrandTotal
        {
            get => _grandTotal;
            set
            {
                if (string.Equals(_grandTotal, value, StringComparison.Ordinal))
                {
                    return;
                }
                _grandTotal = value;
                RaisePropertyChanged(nameof(GrandTotal));
            }
        }
        public bool IsSkipVisible
        {
            get => _isSkipVisible;
            set
            {
                if (_isSkipVisible == value)
                {
                    return;
                }
                _isSkipVisible = value;
                RaisePropertyChanged(nameof(IsSkipVisible));
            }
        }
        public RenterWriteReviewPageModel(IRenterService renterService,IPickupReturnService pickupReturnService)
        {
            _renterService = renterService;
            _pickupReturnService = pickupReturnService;
            SubmitReviewCommand = new Xamarin.Forms.Command(async () =>
            {
                await SubmitReviewAsync();
            });
            SkipCommand = new Xamarin.Forms.Command(async () =>
            {
                await SkipAsync();
            });
            GetDetailsCommand = new Xamarin.Forms.Command(async () =>
            {
                await GetDetailsAsync();
            });
        }
        public override void Init(object initData)
        {
            base.Init(initData);
            // Any other kind of init data leaves TripViewModel null, and every later step reads
            // TripViewModel.CarRentalRequestId, so this page expects a ReviewPageViewModel.
            if (initData is ReviewPageViewModel reviewPageViewModel)
            {
               TripViewModel = reviewPageViewModel.TripViewModel;
                // Skip is offered only when the review is reached straight after a trip; opened
                // from history, the renter can only submit.
                if (!reviewPageViewModel.IsFromHistory)
                {
                    IsSkipVisible = true;
                }
            }
        }

        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Details load on the first appearance only, so coming back to this page does not
            // fetch them again.
            if (IsFirstLoad)
            {
                await GetDetailsAsync();
            }
        }

        private async Task GetDetailsAsync()
        {
            var result = await _renterService.GetJourneyDetail(TripViewModel.CarRentalRequestId);
            if (result != null)
            {
                // MileageTravelled goes through ToString and decimal.Parse before rounding; a
                // value whose text the current culture cannot parse throws here. Example: 123.456
                // becomes "123.46 KM" if RoundingPriceAmount rounds to two places.
                MileageTravelled = string.Format("{0} KM",Utils.RoundingPriceAmount(decimal.Parse(result.MileageTravelled.ToString())));
                GrandTotal = "RM " + Utils.RoundingPriceAmount(result.GrandTotal).ToString();
            }
        }

        /// <summary>
        /// Skipping still records the review as done (IsReviewed = true), then follows the same
        /// completion rules as submitting, with one difference described in the delivery branches
        /// below.
        /// </summary>
        private async Task SkipAsync()
        {
            // IsPressEnabled guards against double taps; every path that returns after this point
            // must set it back to true.
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            var acceptResult = await PopupUtils.ShowQuestionPopupAsync(Page.PopupPages.PopupType.Question, AppResources.SureToSkip, AppResources.SureToSkipReview, AppResources.Confirm, AppResources.Cancel, false);
            // Declining the confirmation re-enables the buttons before returning, since the reset
            // at the end of the method is never reached.
            if(!acceptResult)
            {
                IsPressEnabled = true;
                return;
            }
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            UpdateReviewStatusDTO updateReviewStatusDTO = new UpdateReviewStatusDTO();
            updateReviewStatusDTO.CarRentalRequestId = TripViewModel.CarRentalRequestId;
            updateReviewStatusDTO.IsReviewed = true;

            var result = await _pickupReturnService.UpdateRenterReviewStatus(updateReviewStatusDTO);
            if (result)
            {
                GetRentalStatusDTO dTO = new GetRentalStatusDTO();
                dTO.CarRentalRequestId = TripViewModel.CarRentalRequestId;

                var imageReviewStatusDTO = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(dTO);

                bool UpdateResult = false;

                // For delivery returns the next step depends on who brings the car back: with
                // owner delivery the rental is completed once the owner's damage photos are done;
                // otherwise the return is started once the dasher's return damage photos are done.
                if (TripViewModel.ReturnMethod == CarPickupMethod.Delivery)
                {
                    if(TripViewModel.CarReturnOption == CarDeliveryOption.OwnerDelivery)
                    {
                        if(imageReviewStatusDTO.IsOwnerDamagedPhotoCompleted)
                        {
                            UpdateResult = await RentalSessionCompletedAsync();
                        }
                        else
                        {
                            // Here, unlike in SubmitReviewAsync, the renter still gets the
                            // thank-you and is taken to trip details even though the rental status
                            // is not changed, because the review itself has been recorded.
                            await PopupUtils.HideLoadingPopupAsync();
                            await Application.Current.MainPage.DisplayAlert(AppResources.Success, AppResources.ThankYouSeeYouAgain, "OK");
                            await CoreMethods.PushPageModel<TripDetailPageModel>(TripViewModel, false, true);
                            RemoveCurrentPage();
                        }
                            
                    }
                    else
                    {
                        if (imageReviewStatusDTO.IsDasherReturnDamagedPhotoCompleted)
                        {
                            UpdateResult = await DasherStartReturningAsync();
                        }
                        else
                        {
                            await PopupUtils.HideLoadingPopupAsync();
                            await Application.Current.MainPage.DisplayAlert(AppResources.Success, AppResources.ThankYouSeeYouAgain, "OK");
                            await CoreMethods.PushPageModel<TripDetailPageModel>(TripViewModel, false, true);
                            RemoveCurrentPage();
                        }
                          
                    }
                        
                }
                else
                {
                    // For a non-delivery return the rental is completed only when the owner's
                    // damage photos are done; if they are not, the renter stays on this page with
                    // nothing shown.
                    if(imageReviewStatusDTO.IsOwnerDamagedPhotoCompleted)
                    {
                        UpdateResult = await RentalSessionCompletedAsync();
                    }
                }
                // Hiding the loading popup again after the early-hide branches above is harmless
                // to the flow; the navigation there has already happened and UpdateResult stays
                // false.
                await PopupUtils.HideLoadingPopupAsync();
                if (UpdateResult)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.Success, AppResources.ThankYouSeeYouAgain, "OK");
                    await CoreMethods.PushPageModel<TripDetailPageModel>(TripViewModel, false, true);
                    RemoveCurrentPage();
                }
                    
            }
            else
            {
                await PopupUtils.HideLoadingPopupAsync();
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// Submitting sends the review and rating, then moves the rental on with the same
        /// photo-dependent rules as skipping. If the status is not updated, the renter stays here
        /// and no message is shown.
        /// </summary>
        private async Task SubmitReviewAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            SubmitReviewDTO dTO = new SubmitReviewDTO();

            dTO.CarRentalRequestId = TripViewModel.CarRentalRequestId;
            dTO.Review = Review;
            dTO.Rating = Rating;

         // A false result leaves the renter on this page with the buttons enabled, so they can try
         // again.
         var result = await _renterService.SubmitReview(dTO);

            if(result)
            {
                GetRentalStatusDTO statusDTO = new GetRentalStatusDTO();
                statusDTO.CarRentalRequestId = TripViewModel.CarRentalRequestId;

                var imageReviewStatusDTO = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(statusDTO);

                bool UpdateResult = false;

                if (TripViewModel.ReturnMethod == CarPickupMethod.Delivery)
                {
                    if (TripViewModel.CarReturnOption == CarDeliveryOption.OwnerDelivery)
                    {
                        if (imageReviewStatusDTO.IsOwnerDamagedPhotoCompleted)
                        {
                            UpdateResult = await RentalSessionCompletedAsync();
                        }
                    }
                    else
                    {
                        if (imageReviewStatusDTO.IsDasherReturnDamagedPhotoCompleted)
                        {
                            UpdateResult = await DasherStartReturningAsync();
                        }
                    }
                }
                else
                {
                    if (imageReviewStatusDTO.IsOwnerDamagedPhotoCompleted)
                    {
                        UpdateResult = await RentalSessionCompletedAsync();
                    }
                }

                if (UpdateResult)
                {
                    // The alert, pushing trip details and removing this page run in this order, so
                    // the review page is taken off the stack only after trip details are on top of
                    // it.
                    await Application.Current.MainPage.DisplayAlert(AppResources.ThankYou, AppResources.ThankYouSeeYouAgain, "OK");
                    await CoreMethods.PushPageModel<TripDetailPageModel>(TripViewModel, false, true);
                    RemoveCurrentPage();
                }
            }

            IsPressEnabled = true;
            await PopupUtils.HideLoadingPopupAsync();
        }
        /// <summary>
        /// Marks the rental completed for the host role. The local trip is updated only when the
        /// server accepts, so the trip details page shows the new status.
        /// </summary>
        private async Task<bool> RentalSessionCompletedAsync()
        {
            UpdateRentalDTO updateRentalDTO = new UpdateRentalDTO();
            updateRentalDTO.RentalStatus = RentalStatus.Completed;
            updateRentalDTO.QRCode = TripViewModel.QRCode;
            updateRentalDTO.RentalRole = RentalRole.Guest;
            updateRentalDTO.CarRentalRequestId = TripViewModel.CarRentalRequestId;

            var updateResult = await _pickupReturnService.UpdateCarRentalStatus(updateRentalDTO);

            if(updateResult)
            {
                TripViewModel.CarRentalRequestStatus = CarRentalRequestStatus.Completed;
                TripViewModel.RentalStatus = RentalStatus.Completed;
            }
            return updateResult;
        }
        /// <summary>
        /// Starts the dasher's return. Only RentalStatus changes locally; the request status is
        /// left as it is.
        /// </summary>
        private async Task<bool> DasherStartReturningAsync()
        {
            UpdateRentalDTO updateRentalDTO = new UpdateRentalDTO();
            updateRentalDTO.RentalStatus = RentalStatus.DasherStartReturning;
            updateRentalDTO.QRCode = TripViewModel.QRCode;
            updateRentalDTO.RentalRole = RentalRole.Host;
            updateRentalDTO.CarRentalRequestId = TripViewModel.CarRentalRequestId;

            var updateResult = await _pickupReturnService.UpdateCarRentalStatus(updateRentalDTO);
            if (updateResult)
            {
                TripViewModel.RentalStatus = RentalStatus.DasherStartReturning;
            }

            return updateResult;
        }

        /// <summary>
        /// Removes the review page from the navigation stack so that going back from trip details
        /// does not lead to it. The stack of the first page in the current stack is checked first,
        /// then the current stack. Only the first matching page is removed from each.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var prevStack = CurrentPage.Navigation?.NavigationStack;
            var prevNavigation = prevStack?.FirstOrDefault()?.Navigation;
            if (prevNavigation != null)
            {
                if (prevNavigation.NavigationStack.Any(x => x is LorbeTra.Mobile.Page.Trips.RenterWriteReviewPage))
                {
                    prevNavigation.RemovePage(prevNavigation.NavigationStack.FirstOrDefault(x => x is LorbeTra.Mobile.Page.Trips.RenterWriteReviewPage));
                }
            }

            if (prevStack != null)
            {
                if (prevStack.Any(x => x is LorbeTra.Mobile.Page.Trips.RenterWriteReviewPage))
                {
                    CurrentPage.Navigation.RemovePage(prevStack.FirstOrDefault(x => x is LorbeTra.Mobile.Page.Trips.RenterWriteReviewPage));
                }
            }
        }
    }
}
