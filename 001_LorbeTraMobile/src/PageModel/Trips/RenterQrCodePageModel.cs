/*
 * Shows the rental's QR code during drop-off and moves the renter on once the backend reports that
 * the code has been scanned. Init takes the trip and its QRCode, and the first appearance writes
 * the code into the page's barcode view. NextAsync asks IPickupReturnService for the current
 * rental status. Only GuestDropOffQRScanned lets the flow go on to the photo upload page, which
 * then replaces this page on the stack; any other status shows an alert and the renter stays here.
 * PopQRAsync shows the same code enlarged in a popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Popup;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;


namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterQrCodePageModel : BasePageModel
    {
        #region Services

        private readonly IPickupReturnService _pickupReturnService;

        #endregion

        #region Command

        private ICommand contactHelpCenterCommand;

        public ICommand ContactHelpCenterCommand
        {
            get => contactHelpCenterCommand;
            set
            {
                if (Equals(contactHelpCenterCommand, value))
                {
                    return;
                }

                contactHelpCenterCommand = value;
                RaisePropertyChanged(nameof(ContactHelpCenterCommand));
            }
        }

        private ICommand popQRCommand;

        public ICommand PopQRCommand
        {
            get => popQRCommand;
            set
            {
                if (Equals(popQRCommand, value))
                {
                    return;
                }

                popQRCommand = value;
                RaisePropertyChanged(nameof(PopQRCommand));
            }
        }

        private ICommand nextCommand;

        public ICommand NextCommand
        {
            get => nextCommand;
            set
            {
                if (Equals(nextCommand, value))
                {
                    return;
                }

                nextCommand = value;
                RaisePropertyChanged(nameof(NextCommand));
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// Starts as an empty trip so Rental can be read before Init, or when Init receives
        /// something else.
        /// </summary>
        private TripViewModel rental = new TripViewModel();
        private string qrCode;

        public TripViewModel Rental
        {
            get => rental;
            set
            {
                if (Equals(rental, value))
                {
                    return;
                }

                rental = value;
                RaisePropertyChanged(nameof(Rental));
            }
        }

        public string QRCode
        {
            get => qrCode;
            set
            {
                if (string.Equals(qrCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                qrCode = value;
                RaisePropertyChanged(nameof(QRCode));
            }
        }
        #endregion
        public RenterQrCodePageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;

            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            PopQRCommand = new Command(async () => await PopQRAsync());
            NextCommand = new Command(async () => await NextAsync());
        }
        /// <summary>
        /// QRCode is copied out of the trip here, so it keeps this value even if Rental is replaced
        /// later.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                if (initData is TripViewModel tripViewModel)
                {
                    Rental = tripViewModel;
                    QRCode = tripViewModel.QRCode;
                }
            }
        }
        /// <summary>
        /// The cast assumes that CurrentPage is a RenterQrCodePage with a _qrImage. The barcode is
        /// set once, guarded by IsFirstLoad.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                (CurrentPage as RenterQrCodePage)._qrImage.BarcodeValue = QRCode;
                IsFirstLoad = false;
            }
        }
        
        /// <summary>
        /// Each tap asks the server for the latest status instead of trusting Rental.RentalStatus,
        /// so the renter can tap again after the code has been scanned.
        /// </summary>
        private async Task NextAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            var dto = new GetRentalStatusDTO
            {
                CarRentalRequestId = Rental.CarRentalRequestId
            };
            var currentRentalStatus = await _pickupReturnService.GetCurrentRentalStatus(dto);
            // Any status other than GuestDropOffQRScanned, including earlier ones, only shows the
            // alert and leaves the page as it is.
            if (currentRentalStatus != RentalStatus.GuestDropOffQRScanned)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.NotAllowProceed, "Ok", false);
            }
            else
            {
                // The status is set locally before Rental is passed on, so the upload page sees it
                // without making another request.
                Rental.RentalStatus = RentalStatus.GuestDropOffQRScanned;
                await CoreMethods.PushPageModel<RenterDropOffUploadImagePageModel>(Rental);
                // Removal happens after the push, so the upload page is already on top. Going back
                // from it then skips this QR page.
                RemoveCurrentPage();
            }

            IsPressEnabled = true;
        }
        
        private async Task ContactHelpCenterAsync()
        {
            await Utilities.Utils.ContactHelpCenterAsync();
        }

        /// <summary>
        /// Passes QRCode to the popup, so the popup shows the same value as the barcode on this
        /// page.
        /// </summary>
        private async Task PopQRAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            var page = new QrCodePopupPage(QRCode);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page);
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Uses the same two-stack search as the end-session page. It removes the first
        /// RenterQrCodePage from the current Navigation and from the first stacked page's
        /// Navigation, each only if one is present.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var stack = CurrentPage.Navigation?.NavigationStack;
            var originalStack = CurrentPage.Navigation;
            var secondStack = stack?.FirstOrDefault()?.Navigation;
            if (secondStack != null)
            {
                if (secondStack.NavigationStack.Any(x => x is RenterQrCodePage))
                {
                    secondStack.RemovePage(secondStack.NavigationStack.FirstOrDefault(x => x is RenterQrCodePage));
                }
            }
            
            if (stack != null)
            {
                if (stack.Any(x => x is RenterQrCodePage))
                {
                    originalStack.RemovePage(stack.FirstOrDefault(x => x is RenterQrCodePage));
                }
            }
        }
    }
}
