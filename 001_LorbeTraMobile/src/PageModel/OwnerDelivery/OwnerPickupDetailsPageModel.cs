/*
 * Drives the owner's side of taking a rented car back. It centers a map on the return location and
 * offers navigation, a call to the customer, the customer's photo and the help center, and it lets
 * the owner scan the customer's drop-off QR code. A successful scan is sent to the pickup-return
 * service as GuestDropOffQRScanned. The page then opens the car-damage upload page with the trip
 * and removes itself from the navigation stacks. The trip comes in through Init.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.OwnerDelivery;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using ZXing.Mobile;

namespace LorbeTra.Mobile.PageModel.OwnerDelivery
{
    public class OwnerPickupDetailsPageModel : BasePageModel
    {
        #region Services
        /// <summary>
        /// Used only to post the scanned QR code.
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

        private ICommand _scanQRCodeCommand;
        public ICommand ScanQRCodeCommand
        {
            get => _scanQRCodeCommand;
            set
            {
                if (Equals(_scanQRCodeCommand, value))
                {
                    return;
                }

                _scanQRCodeCommand = value;
                RaisePropertyChanged(nameof(ScanQRCodeCommand));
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
        /// The photo command converts its binding parameter with ToString, so it needs a non-null
        /// parameter.
        /// </summary>
        public OwnerPickupDetailsPageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;
            ClickMapCommand = new Command(async () => await ClickMapAsync());
            CallCommand = new Command(async () => await CallAsync());
            ScanQRCodeCommand = new Command(async () => await ScanQRCodeAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            PopImageCommand = new Command<object>(async (CustomerPhotoUrl) => await PopImageAsync(CustomerPhotoUrl.ToString()));
        }
        #endregion

        #region Variables
        /// <summary>
        /// Empty default until Init supplies the trip.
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

        #endregion

        #region Methods
        private async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        /// <summary>
        /// The steps run in a fixed order: the owner must confirm the retrieval, camera permission
        /// must be granted, and no other press may be in progress. If any step fails, the method
        /// returns quietly. A null scan result, as when the scanner is closed, skips the update.
        /// The scanned text is sent as the QR code in the host role. The loading popup is hidden
        /// before the result is checked, so it closes whether the update succeeds or fails.
        /// </summary>
        private async Task ScanQRCodeAsync()
        {
            var confirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, Resources.Language.AppResources.Confirm,
                                                                  Resources.Language.AppResources.ConfirmRetrieveCar,
                                                                  Resources.Language.AppResources.Confirm,
                                                                  Resources.Language.AppResources.No, true);

            if (confirm != true)
                return;

            if (!await PermissionUtils.IsCameraPermissionGranted())
                return;

            if (!IsPressEnabled) return;

            var scanner = new MobileBarcodeScanner();
            var scanResult = await scanner.Scan();
            if (scanResult != null)
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                UpdateRentalDTO updateRentalDTO = new UpdateRentalDTO()
                {
                    RentalStatus = RentalStatus.GuestDropOffQRScanned,
                    QRCode = scanResult.Text,
                    RentalRole = RentalRole.Host,
                    CarRentalRequestId = Rental.CarRentalRequestId
                };

                var updateResult = await _pickupReturnService.UpdateCarRentalStatus(updateRentalDTO);
                await PopupUtils.HideLoadingPopupAsync();
                if (updateResult)
                {
                    // The local status is set to match the server before the trip is passed to the
                    // damage page.
                    Rental.RentalStatus = RentalStatus.GuestDropOffQRScanned;
                    // The damage page is pushed before this page is removed, so going Back from
                    // the damage page skips the scan step.
                    await CoreMethods.PushPageModel<PageModel.Rental.UploadCarDamagesPageModel>(this.Rental, false, true);

                    RemoveCurrentPage();
                }
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Only a TripViewModel is accepted; anything else leaves the empty default.
        /// </summary>
        public override async void Init(object initData)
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
        /// Only the map needs setting up here; no status is fetched from the server.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                InitMap();
            }
        }

        /// <summary>
        /// Centers the map on a 0.01-degree span around the return coordinates without placing a
        /// pin; if either coordinate is missing, nothing happens. On iOS it waits 100 ms before the
        /// move, which is posted to the main thread.
        /// </summary>
        private async void InitMap()
        {
            var currentPage = CurrentPage as OwnerPickupDetailsPage;
            var map = currentPage._map;
            if (map != null)
            {
                if (Rental.CarReturnLatitude != null && Rental.CarReturnLongitude != null)
                {
                    var position = new Position((double)Rental.CarReturnLatitude, (double)Rental.CarReturnLongitude); // Latitude, Longitude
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
        /// IsPressEnabled is cleared while the navigation-app chooser runs and restored afterwards,
        /// and the return address is used as the destination label.
        /// </summary>
        private async Task ClickMapAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            if (Rental.CarReturnLatitude != null && Rental.CarReturnLongitude != null)
            {
                var navApp = await Utils.ChooseNavApp();

                Utils.OpenNavApp((double)Rental.CarReturnLatitude,
                                                  (double)Rental.CarReturnLongitude,
                                                  Rental.CarReturnAddress,
                                                  navApp);
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// A stored 60123456789 dials tel:60123456789 on iOS and tel:+60123456789 elsewhere;
        /// launcher exceptions are swallowed.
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

        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Removes this page from two stacks: the one reachable through the first page of the
        /// current stack, and the current page's own stack. In each one, the first
        /// OwnerPickupDetailsPage found is removed, and a stack without one is skipped.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var mainNavigationStack = CurrentPage.Navigation?.NavigationStack;
            var currentPageNavigation = CurrentPage.Navigation;
            var tabbedPageNavigation = mainNavigationStack?.FirstOrDefault()?.Navigation;

            if (tabbedPageNavigation != null)
            {
                if (tabbedPageNavigation.NavigationStack.Any(x => x is OwnerPickupDetailsPage))
                {
                    tabbedPageNavigation.RemovePage(tabbedPageNavigation.NavigationStack.FirstOrDefault(x => x is OwnerPickupDetailsPage));
                }
            }

            if (mainNavigationStack != null)
            {
                if (mainNavigationStack.Any(x => x is OwnerPickupDetailsPage))
                {
                    currentPageNavigation.RemovePage(mainNavigationStack.FirstOrDefault(x => x is OwnerPickupDetailsPage));
                }
            }
        }
        #endregion
    }
}
