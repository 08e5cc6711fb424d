/*
 * Backs a self-pickup screen whose map region, pin and navigation link all use one fixed
 * coordinate pair, together with a command that starts a QR scan. Both commands use the
 * IsPressEnabled guard to drop repeated taps. The map is set up again every time the page appears.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Command = Xamarin.Forms.Command;


namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterSelfPickupPageModel : BasePageModel
    {
        #region Command

        private ICommand scanDasherQRCommand;

        public ICommand ScanDasherQRCommand
        {
            get => scanDasherQRCommand;
            set
            {
                if (Equals(scanDasherQRCommand, value))
                {
                    return;
                }

                scanDasherQRCommand = value;
                RaisePropertyChanged(nameof(ScanDasherQRCommand));
            }
        }

        private ICommand clickMapCommand;

        public ICommand ClickMapCommand
        {
            get => clickMapCommand;
            set
            {
                if (Equals(clickMapCommand, value))
                {
                    return;
                }

                clickMapCommand = value;
                RaisePropertyChanged(nameof(ClickMapCommand));
            }
        }
        #endregion

        /// <summary>
        /// Takes no services; everything this page model uses comes from BasePageModel and
        /// Utilities.Utils.
        /// </summary>
        public RenterSelfPickupPageModel() 
        {
            ScanDasherQRCommand = new Command(async () => await ScanDasherQRAsync());
            ClickMapCommand = new Command(async () => await ClickMapAsync());
        }

        /// <summary>
        /// Opens the chosen navigation app at the map's fixed point (see InitMap).
        /// </summary>
        private async Task ClickMapAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            var selectedApp = await Utilities.Utils.ChooseNavApp();
            Utilities.Utils.OpenNavApp(3.1466, 101.6958, "KLCC", selectedApp);
            IsPressEnabled = true;
        }
        /// <summary>
        /// Keeps the button disabled until the scanner returns.
        /// </summary>
        private async Task ScanDasherQRAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            await Utilities.Utils.ScanQRAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Not guarded by IsFirstLoad, so InitMap runs on every appearance, not only the first.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            InitMap();
        }
        /// <summary>
        /// Does nothing unless the current page is a RenterSelfPickupPage. It is async void, so
        /// ViewIsAppearing does not wait for the iOS 100 ms delay or for the region move posted to
        /// the main thread.
        /// </summary>
        private async void InitMap()
        {
            var page = CurrentPage;
            if (page is RenterSelfPickupPage selfPickupPage)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(100);
                }
                // The fixed point 3.1466, 101.6958 is shown with a 0.2 km radius; the pin below
                // and ClickMapAsync use the same coordinates and must be changed together with it.
                Device.BeginInvokeOnMainThread(() => selfPickupPage._map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(3.1466, 101.6958), Distance.FromKilometers(0.2))));
                
                selfPickupPage._map.Pins.Add(new Pin()
                    {
                        Label = "KLCC",
                        Icon = BitmapDescriptorFactory.DefaultMarker(Color.Red),
                        Position = new Position(3.1466, 101.6958),
                    });
            }
        }
    }
}
