/*
 * Drives the guest's view of a pickup: a map pin at the car delivery point, a handoff to a
 * navigation app, calls to the owner, help-center contact, photo viewing and scanning the host's
 * QR code. Init must supply the TripViewModel before the page first appears, because the one-time
 * map setup reads its coordinates. A successful scan is reported to the pickup/return service with
 * the HostDropOffQRScanned status and the Guest role. On success the local Rental takes that
 * status, the renter car-info page is pushed, and this page is removed from the navigation stacks
 * so going back skips it. IsPressEnabled from BasePageModel guards the map and scan actions
 * against repeated taps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.GuestPickup;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using ZXing.Mobile;

namespace LorbeTra.Mobile.PageModel.GuestPickup
{
    public class GuestViewPickupDetailsPageModel : BasePageModel
    {
        /// <summary>
        /// Injected through the constructor and used only when reporting a scanned QR code.
        /// </summary>
        private readonly Abstractions.IPickupReturnService _pickupReturnService;
        public ICommand ContactHelpCenterCommand
        {
            get { return _contactHelpCenterCommand; }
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
        private ICommand _contactHelpCenterCommand;
        public ICommand CallCommand
        {
            get { return _callCommand; }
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
        private ICommand _callCommand;
        public ICommand GoQRCodeCommand
        {
            get { return _goQRCodeCommand; }
            set
            {
                if (Equals(_goQRCodeCommand, value))
                {
                    return;
                }

                _goQRCodeCommand = value;
                RaisePropertyChanged(nameof(GoQRCodeCommand));
            }
        }
        private ICommand _goQRCodeCommand;
        public ICommand ClickMapCommand
        {
            get { return _clickMapCommand; }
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
        private ICommand _clickMapCommand;
        public ICommand PopImageCommand
        {
            get { return _popImageCommand; }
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
        private ICommand _popImageCommand;
        public TripViewModel Rental
        {
            get { return _rental; }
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
        /// This default instance is read until Init assigns the trip passed in.
        /// </summary>
        private TripViewModel _rental = new TripViewModel();

        public GuestViewPickupDetailsPageModel(Abstractions.IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;
            ClickMapCommand = new Command(async () => await ClickMapAsync());
            CallCommand = new Command(async () => await CallAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            GoQRCodeCommand = new Command(async () => await GoQRCodeAsync());
            PopImageCommand = new Command<Object>(async CustomerPhotoUrl => await PopImageAsync(CustomerPhotoUrl.ToString()));
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // IsFirstLoad limits the pin and camera setup to one run, so coming back to the page
            // does not add a second pin.
            if (IsFirstLoad)
            {
                InitMap();
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// This is async void, so ViewIsAppearing does not wait for it. On iOS, control returns to
        /// the caller at the delay.
        /// </summary>
        async void InitMap()
        {
            // Reads the map field of the concrete page, so this model expects
            // GuestViewPickupDetailsPage as its page.
            Xamarin.Forms.GoogleMaps.Map map = ((GuestViewPickupDetailsPage)CurrentPage)._map;
            if (map != null)
            {
                // Both coordinates must be present; if either is null, the map gets no pin and no
                // camera move.
                if (Rental.CarDeliveryLatitude != null)
                {
                    if (Rental.CarDeliveryLongitude != null)
                    {
                        map.Pins.Add(new Pin
                        {
                            Label = Rental.CarDeliveryAddress,
                            Icon = BitmapDescriptorFactory.DefaultMarker(Color.Red),
                            Position = new Position((double)Rental.CarDeliveryLatitude, (double)Rental.CarDeliveryLongitude)
                        });

                        var position = new Position((double)Rental.CarDeliveryLatitude, (double)Rental.CarDeliveryLongitude);
                        // The span is 0.01 degrees each way around the delivery point, about 1.1
                        // km north to south.
                        var mapSpan = new MapSpan(position, 0.01, 0.01);
                        if (Device.RuntimePlatform.Equals(Device.iOS))
                        {
                            // Only iOS waits 100 ms before the camera move; other platforms move
                            // at once.
                            await Task.Delay(100);
                        }
                        // The animated move is posted to the main thread, where map updates run.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            map.MoveToRegion(mapSpan, true);
                        });
                    }
                }
            }
            return;
        }
        async Task ClickMapAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            // Both coordinates are needed; without them the tap only toggles the guard.
            if (Rental.CarDeliveryLatitude != null)
            {
                if (Rental.CarDeliveryLongitude != null)
                {
                    // The app picked through the shared helper is passed on with the coordinates
                    // and the address, which serves as the label.
                    string app = await Utilities.Utils.ChooseNavApp();
                    Utilities.Utils.OpenNavApp((double)Rental.CarDeliveryLatitude, (double)Rental.CarDeliveryLongitude, Rental.CarDeliveryAddress, app);
                }
            }
            IsPressEnabled = true;
        }

        async Task ContactHelpCenterAsync()
        {
            try
            {
                await Utilities.Utils.ContactHelpCenterAsync();
            }
            catch (Exception ex)
            {

            }
        }

        async Task GoQRCodeAsync()
        {
            // Camera permission is checked before the press guard is touched, so a refusal leaves
            // IsPressEnabled unchanged.
            if (!await Utilities.PermissionUtils.IsCameraPermissionGranted())
                return;

            // This guard is cleared before the scan, so a second tap while scanning is ignored.
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            var scanner = new MobileBarcodeScanner();
            // A null result, as when the scanner closes without reading a code, skips the update,
            // and only the guard is reset.
            var result = await scanner.Scan();
            if (result != null)
            {
                // The DTO carries the scanned text as the QR code, together with the new status,
                // the Guest role and the rental request id.
                var data = new UpdateRentalDTO();
                data.RentalStatus = RentalStatus.HostDropOffQRScanned;
                data.QRCode = result.Text;
                data.RentalRole = RentalRole.Guest;
                data.CarRentalRequestId = (int)Rental.CarRentalRequestId;
                var gotData = await _pickupReturnService.UpdateCarRentalStatus(data);
                // Only a true result changes the local status and moves the flow on. A false
                // result leaves the page in place so the guest can scan again.
                if (gotData)
                {
                    Rental.RentalStatus = RentalStatus.HostDropOffQRScanned;
                    await CoreMethods.PushPageModel<PageModel.Trips.RenterAddCarInfoPageModel>(Rental);
                    // The page is removed after the next page is pushed, so back navigation from
                    // the car-info page does not return here.
                    RemoveCurrentPage();
                }
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// This override has no await, so it runs synchronously. Init data that is not a
        /// TripViewModel is ignored.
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

        async Task CallAsync()
        {
            try
            {
                // Dials the owner's number, with the same iOS/other-platform '+' rule as the
                // customer call on the host side.
                if (Device.RuntimePlatform.Equals(Device.iOS))
                {
                    await Launcher.OpenAsync($"tel:{Rental.OwnerPhoneNumber}");
                }
                else
                {
                    await Launcher.OpenAsync($"tel:+{Rental.OwnerPhoneNumber}");
                }
            }
            catch (Exception ex)
            {
            }
        }

        async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new Page.PopupPages.ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Removes the first GuestViewPickupDetailsPage found in two places: the stack reached
        /// through the Navigation of the bottom page of the current stack, and then the current
        /// stack itself.
        /// </summary>
        void RemoveCurrentPage()
        {
            var navigationStackPage = CurrentPage.Navigation?.NavigationStack;
            // The null-conditional steps turn a missing Navigation or an empty stack into null,
            // which skips that stack.
            INavigation tabbedPageNavigationStack = navigationStackPage?.FirstOrDefault()?.Navigation;

            if (tabbedPageNavigationStack != null)
            {
                if (tabbedPageNavigationStack.NavigationStack.Any(x => x is GuestViewPickupDetailsPage))
                {
                    tabbedPageNavigationStack.RemovePage(
                        tabbedPageNavigationStack.NavigationStack.FirstOrDefault(x => x is GuestViewPickupDetailsPage));
                }
            }

            if (navigationStackPage != null)
            {
                // The Any check comes first so RemovePage is called only when such a page is
                // actually present.
                if (navigationStackPage.Any(x => x is GuestViewPickupDetailsPage))
                {
                    CurrentPage.Navigation.
                            RemovePage(navigationStackPage.FirstOrDefault(x => x is GuestViewPickupDetailsPage));
                }
            }
        }
    }
}
