/*
 * Drives the end-of-session screen for a trip. Init stores the TripViewModel. On the first
 * appearance, the code asks the pickup/return service whether the owner has already reported and
 * sets ValidToReport to the opposite. It then removes the damage-upload and owner-pickup detail
 * pages from the navigation stack. Report pushes the host complaint page with the same trip.
 * Back-home and skip both pop this page. Tapping a customer photo pushes an image page for that
 * photo's address. Rating starts at 5 and IsSkipVisible starts true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Page.OwnerDelivery;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class EndSessionPageModel : BasePageModel
    {
        private readonly IPickupReturnService _pickupReturnService;
        private readonly IRenterService _renterService;
        private TripViewModel tripViewModel;
        private string review;
        private ICommand submitReviewCommand;
        private ICommand getOwnerReportStatusCommand;
        private ICommand backHomePageCommand;
        private ICommand makeAReportCommand;
        private ICommand popCustomerImageCommand;
        private ICommand skipCommand;
        /// <summary>
        /// Stays false until the report-status reply arrives, and stays false afterwards if the
        /// owner has already reported.
        /// </summary>
        private bool validToReport;

        public TripViewModel TripViewModel
        {
            get { return tripViewModel; }
            set
            {
                if (Equals(tripViewModel, value))
                    return;
                tripViewModel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Uses an exact float comparison, so only a different value raises the change; its initial
        /// value is 5 from the field below.
        /// </summary>
        public float Rating { get { return rating; } set { if (rating == value) return; rating = value; RaisePropertyChanged(); } }

        public string Review { get { return review; } set { if (string.Equals(review, value, StringComparison.Ordinal)) return; review = value; RaisePropertyChanged(); } }

        public ICommand SubmitReviewCommand
        {
            get { return submitReviewCommand; }
            set
            {
                if (Equals(submitReviewCommand, value))
                    return;
                submitReviewCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand GetOwnerReportStatusCommand
        {
            get { return getOwnerReportStatusCommand; }
            set
            {
                if (Equals(getOwnerReportStatusCommand, value))
                    return;
                getOwnerReportStatusCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand BackHomePageCommand
        {
            get { return backHomePageCommand; }
            set
            {
                if (Equals(backHomePageCommand, value))
                    return;
                backHomePageCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand MakeAReportCommand
        {
            get { return makeAReportCommand; }
            set
            {
                if (Equals(makeAReportCommand, value))
                    return;
                makeAReportCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand PopCustomerImageCommand
        {
            get { return popCustomerImageCommand; }
            set
            {
                if (Equals(popCustomerImageCommand, value))
                    return;
                popCustomerImageCommand = value;
                RaisePropertyChanged();
            }
        }

        public ICommand SkipCommand { get { return skipCommand; } set { if (Equals(skipCommand, value)) return; skipCommand = value; RaisePropertyChanged(); } }

        public bool ValidToReport { get { return validToReport; } set { if (validToReport == value) return; validToReport = value; RaisePropertyChanged(); } }

        public bool IsSkipVisible { get { return isSkipVisible; } set { if (isSkipVisible == value) return; isSkipVisible = value; RaisePropertyChanged(); } }

        /// <summary>
        /// These initializers give a fresh page a five-star rating and a visible skip option.
        /// </summary>
        private float rating = 5;
        private bool isSkipVisible = true;

        public EndSessionPageModel(IPickupReturnService pickupReturnService, IRenterService renterService)
        {
            _renterService = renterService;
            _pickupReturnService = pickupReturnService;

            GetOwnerReportStatusCommand = new Command(async () => await GetOwnerReportStatusAsync());
            BackHomePageCommand = new Command(async () => await BackHomePageAsync());
            MakeAReportCommand = new Command(async () => await MakeAReportAsync());
            SkipCommand = new Command(async () => await SkipAsync());
            // The command parameter arrives as object and is turned into a string with ToString
            // before it reaches ImagePopupPage as the photo address.
            PopCustomerImageCommand = new Command<object>(async (CustomerPhotoUrl) => await PopCustomerImageAsync(CustomerPhotoUrl.ToString()));
        }

        private async Task PopCustomerImageAsync(string photoUrl)
        {
            // The image page goes onto the normal page stack through this page's Navigation, not
            // the popup service.
            await this.CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Depends on TripViewModel already being set by Init, since CarRentalRequestId is read
        /// from it; ViewIsAppearing runs this after Init. Example: a reply with IsOwnerReported
        /// true gives ValidToReport false, and false gives true.
        /// </summary>
        private async Task GetOwnerReportStatusAsync()
        {
            var parameters = new GetRentalStatusDTO();
            parameters.CarRentalRequestId = TripViewModel.CarRentalRequestId;
            var status = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(parameters);
            ValidToReport = !status.IsOwnerReported;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Null or any other type of initData leaves TripViewModel unchanged, null on a fresh
            // page.
            if (initData is TripViewModel tripViewModel)
            {
                TripViewModel = tripViewModel;
            }
        }

        private async Task MakeAReportAsync()
        {
            // A tap while an earlier push is still awaiting is ignored; the flag is set back once
            // the complaint page push completes.
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<HostComplaintPageModel>(TripViewModel, false, true);
            IsPressEnabled = true;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                // Execute starts the status request without waiting for it, so RemovePageBefore
                // runs while the request is still pending and ValidToReport changes later, when
                // the reply arrives.
                GetOwnerReportStatusCommand.Execute(null);
                RemovePageBefore();
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Both this and SkipAsync pop only this page with the same arguments and the same tap
        /// guard; they differ only in which command calls them.
        /// </summary>
        private async Task BackHomePageAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PopPageModel(false, true);
            IsPressEnabled = true;
        }

        private async Task SkipAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PopPageModel(false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Trims the root page's navigation first and then this page's own, removing from each the
        /// first UploadCarDamagesPage and the first OwnerPickupDetailsPage it holds. Each removal
        /// is checked with Any first, so RemovePage never gets null. Example: [Home,
        /// OwnerPickupDetails, UploadCarDamages, EndSession] becomes [Home, EndSession].
        /// </summary>
        private void RemovePageBefore()
        {
            var testpages = CurrentPage.Navigation?.NavigationStack;
            var firstnav = CurrentPage.Navigation;
            var secondnav = testpages?.FirstOrDefault()?.Navigation;
            if (secondnav != null)
            {
                if (secondnav.NavigationStack.Any(x => x is UploadCarDamagesPage))
                {
                    secondnav.RemovePage(secondnav.NavigationStack.FirstOrDefault(x => x is UploadCarDamagesPage));
                }
                if (secondnav.NavigationStack.Any(x => x is OwnerPickupDetailsPage))
                {
                    secondnav.RemovePage(secondnav.NavigationStack.FirstOrDefault(x => x is OwnerPickupDetailsPage));
                }
            }
            if (testpages != null)
            {
                if (testpages.Any(x => x is UploadCarDamagesPage))
                {
                    firstnav.RemovePage(testpages.FirstOrDefault(x => x is UploadCarDamagesPage));
                }
                if (testpages.Any(x => x is OwnerPickupDetailsPage))
                {
                    firstnav.RemovePage(testpages.FirstOrDefault(x => x is OwnerPickupDetailsPage));
                }
            }
        }
    }
}
