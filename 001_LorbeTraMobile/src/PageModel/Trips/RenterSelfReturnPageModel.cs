/*
 * Runs the screen a renter uses while returning the car on their own. Init keeps the trip that is
 * passed in, and the three commands use it to do one of three things: open a navigation app toward
 * the car's current location, phone the owner, or push the drop-off photo upload page with the
 * same trip. Each time the view appears, InitMap moves the page's map to a fixed region and adds a
 * pin there. The map and arrive handlers share the IsPressEnabled flag, so a tap that comes while
 * one is running is ignored. Init must receive a TripViewModel before any command runs, or the
 * handlers dereference a null _vm.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms.GoogleMaps;

namespace LorbeTra.Mobile.PageModel.Trips
{
    /// <summary>
    /// Renter self return page model class
    /// </summary>
    public class RenterSelfReturnPageModel : BasePageModel
    {

        ICommand _arriveCommand;
        ICommand _callOwnerCommand;
        ICommand _clickMapCommand;
        /// <summary>
        /// Trip set by Init; stays null if initData is not a TripViewModel.
        /// </summary>
        TripViewModel _vm;

        #region Properties
        /// <summary>
        /// Gets or sets the arrive command.
        /// </summary>
        /// <value>The arrive command.</value>
        public ICommand ArriveCommand
        {
            get => _arriveCommand;
            set
            {
                // Returning early on an equal command avoids raising PropertyChanged for nothing.
                if (Equals(_arriveCommand, value))
                {
                    return;
                }

                _arriveCommand = value;
                RaisePropertyChanged(nameof(ArriveCommand));
            }
        }

        /// <summary>
        /// Gets or sets the call owner command.
        /// </summary>
        /// <value>The call owner command.</value>
        public ICommand CallOwnerCommand
        {
            get => _callOwnerCommand;
            set
            {
                if (Equals(_callOwnerCommand, value))
                {
                    return;
                }

                _callOwnerCommand = value;
                RaisePropertyChanged(nameof(CallOwnerCommand));
            }
        }

        /// <summary>
        /// Gets or sets the click map command.
        /// </summary>
        /// <value>The click map command.</value>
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
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RenterSelfReturnPageModel"/> class.
        /// </summary>
        public RenterSelfReturnPageModel()
        {
            // Each handler is wrapped in a Command, so a tap starts the async work without the
            // caller awaiting it.
            ArriveCommand = new Xamarin.Forms.Command(async () => await ArriveAsync());
            CallOwnerCommand = new Xamarin.Forms.Command(() => CallOwner());
            ClickMapCommand = new Xamarin.Forms.Command(async () => await ClickMapAsync());
        }

        #region Overriden Methods
        /// <summary>
        /// Inits the Page with the specified initData.
        /// </summary>
        /// <param name="initData">Init data.</param>
        public override void Init(object initData)
        {
            base.Init(initData);

            // Any other initData type leaves _vm as it was.
            if (initData is TripViewModel viewModel)
            {
                _vm = viewModel;
            }
        }

        async Task ClickMapAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;
            // Waits for the user to choose a navigation app, then opens it with the car's
            // latitude, longitude and address.
            var selectedApp = await Utils.ChooseNavApp();
            Utils.OpenNavApp(_vm.CarCurrentLocationLatitude, _vm.CarCurrentLocationLongitude, _vm.CarCurrentLocationAddress, selectedApp);
            IsPressEnabled = true;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Runs on every appearance, not only the first.
            InitMap();
        }

        void CallOwner()
        {
            Utils.MakePhoneCall(_vm.OwnerPhoneNumber);
        }

        async void InitMap()
        {
            // Does nothing unless the bound page is a RenterSelfReturnPage, because the map is
            // reached through its _map field.
            if (CurrentPage is RenterSelfReturnPage page)
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    // On iOS the map move waits 100 ms; other platforms go ahead at once.
                    await Task.Delay(100);
                }

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // Animated move to a region with a 0.2 km radius, centred on the same position
                    // as the pin below.
                    page._map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(3.1466, 101.6958), Distance.FromKilometers(0.2)),
                    true);
                });

                page._map.Pins.Add(new Pin
                {
                    Label = "KLCC",
                    Icon = BitmapDescriptorFactory.DefaultMarker(Xamarin.Forms.Color.Red),
                    Position = new Position(3.1466, 101.6958)
                });
            }
        }

        async Task ArriveAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            // Hands the same trip to the upload page; the flag is restored only once the push
            // completes.
            await CoreMethods.PushPageModel<RenterDropOffUploadImagePageModel>(_vm);
            IsPressEnabled = true;
        }
        #endregion
    }
}
