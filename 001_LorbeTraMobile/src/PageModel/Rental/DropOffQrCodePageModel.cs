/*
 * Shows a trip's drop-off QR code and lets the user go on only after the rental service reports
 * the status HostDropOffQRScanned. Init takes a TripViewModel and copies its QR code. On the first
 * appearance, the page's barcode image gets that code, and the detail pages that led here are
 * removed from the navigation stack. Next asks the pickup/return service for the current status:
 * that one status pushes the car-picture upload page and then removes this page, and any other
 * status shows an alert. IsPressEnabled blocks repeated taps on Next and on the QR popup while
 * their awaits run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.DasherDelivery;
using LorbeTra.Mobile.Page.GuestPickup;
using LorbeTra.Mobile.Page.OwnerDelivery;
using LorbeTra.Mobile.Page.Popup;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class DropOffQrCodePageModel : BasePageModel
    {
        private readonly IPickupReturnService _pickupReturnService;
        private ICommand contactHelpCenterCommand;
        private ICommand popQRCommand;
        private ICommand nextCommand;
        /// <summary>
        /// Set from the trip in Init, then used for the barcode on first appearance and for the
        /// enlarged popup.
        /// </summary>
        private string qRCode;

        public ICommand ContactHelpCenterCommand { get { return contactHelpCenterCommand; } set { if (Equals(contactHelpCenterCommand, value)) return; contactHelpCenterCommand = value; RaisePropertyChanged(); } }

        public ICommand PopQRCommand { get { return popQRCommand; } set { if (Equals(popQRCommand, value)) return; popQRCommand = value; RaisePropertyChanged(); } }

        public ICommand NextCommand { get { return nextCommand; } set { if (Equals(nextCommand, value)) return; nextCommand = value; RaisePropertyChanged(); } }

        public TripViewModel Rental { get { return rental; } set { if (Equals(rental, value)) return; rental = value; RaisePropertyChanged(); } }

        public string QRCode { get { return qRCode; } set { if (string.Equals(qRCode, value, StringComparison.Ordinal)) return; qRCode = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Starts as an empty TripViewModel rather than null, so reading Rental.CarRentalRequestId
        /// in NextAsync does not throw when Init received no trip.
        /// </summary>
        private TripViewModel rental = new TripViewModel();

        public DropOffQrCodePageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;

            // The lambdas are async delegates that Command does not await, so a tap returns at
            // once; the IsPressEnabled checks inside NextAsync and PopQRAsync are what stop a
            // second run while the first is still waiting.
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            PopQRCommand = new Command(async () => await PopQRAsync());
            NextCommand = new Command(async () => await NextAsync());
        }

        public async override void Init(object initData)
        {
            base.Init(initData);
            // Null or any other type of initData leaves Rental as the empty default and QRCode
            // null.
            if (initData != null)
            {
                if (initData is TripViewModel trip)
                {
                    Rental = trip;
                    QRCode = trip.QRCode;
                }
            }
        }

        protected async override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // IsFirstLoad limits the barcode assignment and the stack trimming to the first
            // appearance, so later appearances of the same page do not repeat them.
            if (IsFirstLoad)
            {
                (CurrentPage as DropOffQrCodePage)._qrImage.BarcodeValue = QRCode;
                RemovePageBefore();
                IsFirstLoad = false;
            }
        }

        private async Task NextAsync()
        {
            // A tap while an earlier Next is still awaiting the service or a popup is ignored.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            var parameters = new GetRentalStatusDTO();
            parameters.CarRentalRequestId = Rental.CarRentalRequestId;
            // A request that fails on the way is taken as the service takes an unreachable network:
            // the network error and NotFound.
            var status = RentalStatus.NotFound;
            try
            {
                status = await _pickupReturnService.GetCurrentRentalStatus(parameters);
            }
            catch (Exception)
            {
                Utils.ShowNetworkError();
            }

            // This is the only status that proceeds; NotFound from a failed request falls to the
            // alert like any other status.
            if (status == RentalStatus.HostDropOffQRScanned)
            {
                // The upload page is pushed first and this page is removed afterwards, so the new
                // page is already on top when the QR page leaves the stack and back does not
                // return to it.
                await CoreMethods.PushPageModel<UploadCarPicturesPageModel>(Rental, false, true);
                RemoveCurrentPage();
            }
            else
            {
                await PopupUtils.ShowResultPopupAsync(Page.PopupPages.PopupType.Alert, AppResources.Alert, AppResources.NotAllowProceed, "Ok", true);
            }
            // Reached after either branch, so the button works again once the alert is closed or
            // the push has finished.
            IsPressEnabled = true;
        }

        private async Task ContactHelpCenterAsync()
        {
            await Utilities.Utils.ContactHelpCenterAsync();
        }

        private async Task PopQRAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            // The popup goes through the plugin's popup stack, not the page navigation stack, and
            // shows the same QRCode value.
            await PopupNavigation.Instance.PushAsync(new QrCodePopupPage(QRCode), true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Each of the two navigation objects is handled: first the navigation of the root page
        /// (first entry of this page's stack), then this page's own. Each loses the first
        /// GuestPickupDetailsPage, OwnerDeliveryDetailsPage and DasherStatusPage it holds, one of
        /// each type at most. Example: [Home, GuestPickupDetails, DropOffQrCode] becomes [Home,
        /// DropOffQrCode].
        /// </summary>
        private void RemovePageBefore()
        {
            var testpages = CurrentPage.Navigation?.NavigationStack;
            var firstnav = CurrentPage.Navigation;
            var secondnav = testpages?.FirstOrDefault()?.Navigation;
            if (secondnav != null)
            {
                // The Any check comes before FirstOrDefault so that RemovePage is never handed a
                // null page.
                if (secondnav.NavigationStack.Any(x => x is GuestPickupDetailsPage))
                {
                    secondnav.RemovePage(secondnav.NavigationStack.FirstOrDefault(x => x is GuestPickupDetailsPage));
                }
                if (secondnav.NavigationStack.Any(x => x is OwnerDeliveryDetailsPage))
                {
                    secondnav.RemovePage(secondnav.NavigationStack.FirstOrDefault(x => x is OwnerDeliveryDetailsPage));
                }
                if (secondnav.NavigationStack.Any(x => x is DasherStatusPage))
                {
                    secondnav.RemovePage(secondnav.NavigationStack.FirstOrDefault(x => x is DasherStatusPage));
                }
            }
            if (testpages != null)
            {
                if (testpages.Any(x => x is GuestPickupDetailsPage))
                {
                    firstnav.RemovePage(testpages.FirstOrDefault(x => x is GuestPickupDetailsPage));
                }
                if (testpages.Any(x => x is OwnerDeliveryDetailsPage))
                {
                    firstnav.RemovePage(testpages.FirstOrDefault(x => x is OwnerDeliveryDetailsPage));
                }
                if (testpages.Any(x => x is DasherStatusPage))
                {
                    firstnav.RemovePage(testpages.FirstOrDefault(x => x is DasherStatusPage));
                }
            }
        }

        /// <summary>
        /// Uses the same two-navigation pattern as RemovePageBefore, but removes the first
        /// DropOffQrCodePage after NextAsync has pushed the upload page.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var testpages = CurrentPage.Navigation?.NavigationStack;
            var firstnav = CurrentPage.Navigation;
            var secondnav = testpages?.FirstOrDefault()?.Navigation;
            if (secondnav != null)
            {
                if (secondnav.NavigationStack.Any(x => x is DropOffQrCodePage))
                {
                    secondnav.RemovePage(secondnav.NavigationStack.FirstOrDefault(x => x is DropOffQrCodePage));
                }
            }
            if (testpages != null)
            {
                if (testpages.Any(x => x is DropOffQrCodePage))
                {
                    firstnav.RemovePage(testpages.FirstOrDefault(x => x is DropOffQrCodePage));
                }
            }
        }
    }
}
