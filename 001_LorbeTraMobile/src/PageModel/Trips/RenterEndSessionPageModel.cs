/*
 * Drives the screen a renter sees while ending a rental. Init receives the trip, and on the first
 * appearance the page asks IPickupReturnService for the latest return method, copies it onto
 * Rental, then sets up the map pin, the button text, a delivery time window and a one-second
 * countdown. The time window and the countdown both start from Rental.EndTime and allow 15
 * minutes. The commands open the trip detail, a navigation app, the phone dialer, the help center,
 * a late-return popup and the QR code screen. Five of the nine commands share the IsPressEnabled
 * guard, so a second tap is dropped while the first is still running.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Command = Xamarin.Forms.Command;


namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterEndSessionPageModel : BasePageModel
    {
        #region Services

        /// <summary>
        /// Used only to fetch the latest return method for Rental.CarRentalRequestId.
        /// </summary>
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

        private ICommand callCommand;

        public ICommand CallCommand
        {
            get => callCommand;
            set
            {
                if (Equals(callCommand, value))
                {
                    return;
                }

                callCommand = value;
                RaisePropertyChanged(nameof(CallCommand));
            }
        }
        
        
        private ICommand goQRCodeCommand;

        public ICommand GoQRCodeCommand
        {
            get => goQRCodeCommand;
            set
            {
                if (Equals(goQRCodeCommand, value))
                {
                    return;
                }

                goQRCodeCommand = value;
                RaisePropertyChanged(nameof(GoQRCodeCommand));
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
        
        private ICommand checkLateReturnCommand;

        public ICommand CheckLateReturnCommand
        {
            get => checkLateReturnCommand;
            set
            {
                if (Equals(checkLateReturnCommand, value))
                {
                    return;
                }

                checkLateReturnCommand = value;
                RaisePropertyChanged(nameof(CheckLateReturnCommand));
            }
        }
        
        private ICommand goRentalDetailCommand;

        public ICommand GoRentalDetailCommand
        {
            get => goRentalDetailCommand;
            set
            {
                if (Equals(goRentalDetailCommand, value))
                {
                    return;
                }

                goRentalDetailCommand = value;
                RaisePropertyChanged(nameof(GoRentalDetailCommand));
            }
        }

        private ICommand viewDetailCommand;

        public ICommand ViewDetailCommand
        {
            get => viewDetailCommand;
            set
            {
                if (Equals(viewDetailCommand, value))
                {
                    return;
                }

                viewDetailCommand = value;
                RaisePropertyChanged(nameof(ViewDetailCommand));
            }
        }

        private ICommand getCurrentReturnMethodCommand;

        public ICommand GetCurrentReturnMethodCommand
        {
            get => getCurrentReturnMethodCommand;
            set
            {
                if (Equals(getCurrentReturnMethodCommand, value))
                {
                    return;
                }

                getCurrentReturnMethodCommand = value;
                RaisePropertyChanged(nameof(GetCurrentReturnMethodCommand));
            }
        }
        
        private ICommand popImageCommand;
        public ICommand PopImageCommand
        {
            get => popImageCommand;
            set
            {
                if (Equals(popImageCommand, value))
                {
                    return;
                }

                popImageCommand = value;
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }
        #endregion

        #region Property

        private string buttonText;
        /// <summary>
        /// Only ever set to true, from the fetched return method; InitMap draws the map only when
        /// it is set.
        /// </summary>
        private bool isSelfReturn;
        private bool isDasherDelivery;
        /// <summary>
        /// Starts as an empty trip so members of Rental can be read even if Init is given something
        /// other than a TripViewModel.
        /// </summary>
        private TripViewModel rental = new TripViewModel();
        /// <summary>
        /// Ticks every 1000 ms. System.Timers.Timer raises Elapsed on a pool thread, which is why
        /// Timer_Elapsed posts its property updates to the main thread. The handler is attached and
        /// the timer started only on the first appearance.
        /// </summary>
        private Timer _timer = new Timer(1000);
        /// <summary>
        /// Holds a window such as "02:00 PM - 02:15 PM", built by SetDasherETA.
        /// </summary>
        private string eta;
        /// <summary>
        /// Holds the countdown to EndTime plus 15 minutes, rewritten once a second by
        /// Timer_Elapsed.
        /// </summary>
        private string remainingTimeForLate;

        public string ButtonText
        {
            get => buttonText;
            set
            {
                if (string.Equals(buttonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                buttonText = value;
                RaisePropertyChanged(nameof(ButtonText));
            }
        }

        public bool IsSelfReturn
        {
            get => isSelfReturn;
            set
            {
                if (isSelfReturn == value)
                {
                    return;
                }

                isSelfReturn = value;
                RaisePropertyChanged(nameof(IsSelfReturn));
            }
        }

        public bool IsDasherDelivery
        {
            get => isDasherDelivery;
            set
            {
                if (isDasherDelivery == value)
                {
                    return;
                }

                isDasherDelivery = value;
                RaisePropertyChanged(nameof(IsDasherDelivery));
            }
        }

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

        public string ETA
        {
            get => eta;
            set
            {
                if (string.Equals(eta, value, StringComparison.Ordinal))
                {
                    return;
                }

                eta = value;
                RaisePropertyChanged(nameof(ETA));
            }
        }

        public string RemainingTimeForLate
        {
            get => remainingTimeForLate;
            set
            {
                if (string.Equals(remainingTimeForLate, value, StringComparison.Ordinal))
                {
                    return;
                }

                remainingTimeForLate = value;
                RaisePropertyChanged(nameof(RemainingTimeForLate));
            }
        }
        
        #endregion
        /// <summary>
        /// The service is passed in rather than created here. Each command wraps an async method,
        /// so the binding only starts the work and does not wait for it.
        /// </summary>
        public RenterEndSessionPageModel(IPickupReturnService pickupReturnService) 
        {
            _pickupReturnService = pickupReturnService;
            ClickMapCommand = new Command(async () => await ClickMapAsync());
            CallCommand = new Command(async () => await CallAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            GoQRCodeCommand = new Command(async () => await GoQRCodeAsync());
            CheckLateReturnCommand = new Command(async () => await CheckLateReturnAsync());
            ViewDetailCommand = new Command(async () => await ViewDetailAsync());
            GoRentalDetailCommand = new Command(async () => await GoRentalDetailAsync());
            // The bound CommandParameter is turned into the image URL with ToString, so the page
            // must pass a non-null value.
            PopImageCommand = new Command(async (carImageUrl) => await PopImageAsync(carImageUrl.ToString()));
            GetCurrentReturnMethodCommand = new Command(async () => await GetCurrentReturnMethodAsync());
        }
        /// <summary>
        /// Pushes the image viewer onto the ordinary navigation stack, not onto the Rg.Plugins
        /// popup stack that CheckLateReturnAsync uses.
        /// </summary>
        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Clears IsPressEnabled while TripDetailPageModel is pushed with the current Rental, so
        /// repeated taps during the push are ignored.
        /// </summary>
        private async Task ViewDetailAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TripDetailPageModel>(Rental);
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Works the same way as ViewDetailAsync: it pushes the same detail page with the same
        /// Rental.
        /// </summary>
        private async Task GoRentalDetailAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TripDetailPageModel>(Rental);
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Keeps the trip only when initData is a TripViewModel; any other value leaves the empty
        /// default in Rental.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                if (initData is TripViewModel tripViewModel)
                {
                    Rental = tripViewModel;
                }
            }
        }
        
        /// <summary>
        /// Runs on every appearance, but the IsFirstLoad guard makes the fetch, the map set-up and
        /// the timer subscription happen once. If the handler were attached again on a later
        /// appearance, Timer_Elapsed would run twice per tick.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                var method = await GetCurrentReturnMethodAsync();
                // With a null result both flags stay false and Rental keeps the return method and
                // option it came with from Init.
                if (method != null)
                {
                    if (method.ReturnMethod == CarPickupMethod.SelfPickup)
                    {
                        IsSelfReturn = true;
                    }

                    if (method.CarReturnOption == CarDeliveryOption.DasherDelivery)
                    {
                        IsDasherDelivery = true;
                    }

                    // Rental has to be updated before SetStatus runs, because SetStatus reads
                    // Rental.ReturnMethod rather than the flags.
                    Rental.ReturnMethod = method.ReturnMethod;
                    Rental.CarReturnOption = method.CarReturnOption;
                }

                // InitMap is async void, so this method carries on to SetStatus without waiting
                // for the map region to move.
                InitMap();

                SetStatus();
                SetDasherETA();
                _timer.Elapsed += Timer_Elapsed;
                _timer.Start();
                IsFirstLoad = false;
            }
        }
        
        /// <summary>
        /// The request carries only the rental id. The DTO comes back from the service as returned,
        /// possibly null, and ViewIsAppearing handles the null case.
        /// </summary>
        private async Task<RentalReturnMethodDTO> GetCurrentReturnMethodAsync()
        {
            var dto = new GetRentalStatusDTO()
            {
                CarRentalRequestId = Rental.CarRentalRequestId
            };
            return await _pickupReturnService.GetLatestReturnMethod(dto);
        }
        /// <summary>
        /// Builds a 15-minute window from EndTime in 12-hour format. For example, an EndTime of
        /// 14:00 gives "02:00 PM - 02:15 PM". The AM/PM designator follows the current culture.
        /// </summary>
        private void SetDasherETA()
        {
            var originalTime = Rental.EndTime;
            var timeText = originalTime.ToString("hh:mm tt") + " - ";
            var plus15TimeText = originalTime.AddMinutes(15).ToString("hh:mm tt");
            ETA = timeText + plus15TimeText;
        }

        /// <summary>
        /// Does nothing beyond toggling IsPressEnabled unless both return coordinates are set.
        /// Otherwise the user picks an app and it is opened at the return point and address.
        /// </summary>
        private async Task ClickMapAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            if (Rental.CarReturnLatitude != null && Rental.CarReturnLongitude != null)
            {
                var type = await Utilities.Utils.ChooseNavApp();
                Utilities.Utils.OpenNavApp(Rental.CarReturnLatitude.Value, Rental.CarReturnLongitude.Value, Rental.CarReturnAddress, type);
            }
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Any exception from opening the help center is swallowed, so the command always completes
        /// quietly.
        /// </summary>
        private async Task ContactHelpCenterAsync()
        {
            try
            {
                await Utilities.Utils.ContactHelpCenterAsync();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Pushes the QR page with the same Rental and only then removes this page. The back button
        /// on the QR page then skips the end-session screen.
        /// </summary>
        private async Task GoQRCodeAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<RenterQrCodePageModel>(Rental);
            RemovePageBefore();
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Checks two navigation objects: the current page's own Navigation, and the Navigation of
        /// the first page on that stack. In each one it removes the first RenterEndSessionPage
        /// found. The Any check before each removal means nothing is removed from a stack that no
        /// longer holds such a page.
        /// </summary>
        private void RemovePageBefore()
        {
            var stack = CurrentPage.Navigation?.NavigationStack;
            var originalStack = CurrentPage.Navigation;
            var secondStack = stack?.FirstOrDefault()?.Navigation;
            if (secondStack != null)
            {
                if (secondStack.NavigationStack.Any(x => x is RenterEndSessionPage))
                {
                    secondStack.RemovePage(secondStack.NavigationStack.FirstOrDefault(x => x is RenterEndSessionPage));
                }
            }
            
            if (stack != null)
            {
                if (stack.Any(x => x is RenterEndSessionPage))
                {
                    originalStack.RemovePage(stack.FirstOrDefault(x => x is RenterEndSessionPage));
                }
            }
        }
        
        private void SetStatus()
        {
            if (Rental.ReturnMethod == CarPickupMethod.SelfPickup)
            {
                ButtonText = Resources.Language.AppResources.IHaveArrived;
            }
            else
            {
                ButtonText = Resources.Language.AppResources.RunnerArrived;
            }
        }
        /// <summary>
        /// Returns at once unless the return is a self return, and needs the page's _map and both
        /// coordinates. It pins the return address and centres a 0.01 by 0.01 degree span on that
        /// point. On iOS it waits 100 ms before moving the region, and the move is posted to the
        /// main thread.
        /// </summary>
        private async void InitMap()
        {
            if (!IsSelfReturn)
            {
                return;
            }
            if (CurrentPage is RenterEndSessionPage page)
            {
                var map = page._map;
                if (map != null)
                {
                    if (Rental.CarReturnLatitude != null && Rental.CarReturnLongitude != null)
                    {
                        map.Pins.Add(new Pin()
                        {
                            Label = Rental.CarReturnAddress,
                            Icon = BitmapDescriptorFactory.DefaultMarker(Color.Red),
                            Position = new Position(Rental.CarReturnLatitude.Value, Rental.CarReturnLongitude.Value),
                        });
                        var position = new Position(Rental.CarReturnLatitude.Value, Rental.CarReturnLongitude.Value);
                        var newSpan = new MapSpan(position, 0.01, 0.01);
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            await Task.Delay(100);
                        }
                        Device.BeginInvokeOnMainThread(() => map.MoveToRegion(newSpan));
                    }
                }
            }
            
        }

        /// <summary>
        /// The deadline is EndTime plus 15 minutes. Days are folded into the hour field, so 1 day 2
        /// h 5 m 9 s left is shown as "26:05:09". Once no time is left the text is set to zero, the
        /// timer stops, and no further ticks arrive.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var timeLeft = Rental.EndTime.AddMinutes(15) - DateTime.Now;
            if (timeLeft.TotalSeconds <= 0)
            {
                Device.BeginInvokeOnMainThread(() => RemainingTimeForLate = "0:00:00");
                _timer.Stop();
                return;
            }

            var total = timeLeft.Days * 24 + timeLeft.Hours;
            var text = total.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
            Device.BeginInvokeOnMainThread(() => RemainingTimeForLate = text);
        }
        
        /// <summary>
        /// On iOS the stored number is dialled as is; on other platforms a '+' is put in front of
        /// it. Any exception from the launcher is swallowed.
        /// </summary>
        private async Task CallAsync()
        {

            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Launcher.OpenAsync($"tel:{Rental.DasherPhoneNumber}");
                }
                else
                {
                    await Launcher.OpenAsync($"tel:+{Rental.DasherPhoneNumber}");   
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Shows the late-return policy as an Rg.Plugins popup and re-enables presses once the push
        /// has returned.
        /// </summary>
        private async Task CheckLateReturnAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            var page = new LateReturnPolicyPopupPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(page);
            IsPressEnabled = true;
        }
    }
}
