/*
 * Drives the page where a renter extends an ongoing trip and pays for the extra time. Init stores
 * the trip, and each appearance loads the spendable in-app credit and the priced extension
 * options, fetching the user profile only once. Picking a period sets GrandTotal and the
 * not-enough-credit flag, and picking a payment method sets one of two mutually exclusive flags.
 * ConfirmExtendAsync validates these choices, asks for confirmation, and submits the extension.
 * Credit payments close the page at once; gateway payments open a checkout web view whose
 * "SENANGPAY" message is handled by HandleSenanyPaySuccessPay.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.SenangPay;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.DTO.SenangPay;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using LorbeTra.Mobile.Page.Payment;
using LorbeTra.Mobile.PageModel.Payment;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class ExtendRentalPeriodPageModel : BasePageModel
    {
        readonly IRenterService _renterService;
        readonly IUserService _userService;
        readonly IAuthService _authService;
        readonly ISenangPayService _senangPayService;

        public ICommand SelectPeriodCommand
        {
            get => _selectPeriodCommand;
            set
            {
                if (Equals(_selectPeriodCommand, value))
                {
                    return;
                }

                _selectPeriodCommand = value;
                RaisePropertyChanged(nameof(SelectPeriodCommand));
            }
        }

        public ICommand ConfirmExtendCommand
        {
            get => _confirmCommand;
            set
            {
                if (Equals(_confirmCommand, value))
                {
                    return;
                }

                _confirmCommand = value;
                RaisePropertyChanged(nameof(ConfirmExtendCommand));
            }
        }

        public ICommand SelectPaymentCommand
        {
            get => _selectPayment;
            set
            {
                if (Equals(_selectPayment, value))
                {
                    return;
                }

                _selectPayment = value;
                RaisePropertyChanged(nameof(SelectPaymentCommand));
            }
        }

        public ICommand GoTopupPageCommand
        {
            get => _goTopupPageCommand;
            set
            {
                if (Equals(_goTopupPageCommand, value))
                {
                    return;
                }

                _goTopupPageCommand = value;
                RaisePropertyChanged(nameof(GoTopupPageCommand));
            }
        }

        public ICommand PayCommand
        {
            get => _payCommand;
            set
            {
                if (Equals(_payCommand, value))
                {
                    return;
                }

                _payCommand = value;
                RaisePropertyChanged(nameof(PayCommand));
            }
        }

        /// <summary>
        /// The period the renter last tapped, or null until one is tapped; ConfirmExtendAsync
        /// refuses to continue while it is null.
        /// </summary>
        public PeriodExtensionViewModel SelectedOption
        {
            get => _selectedOption;
            set
            {
                if (Equals(_selectedOption, value))
                {
                    return;
                }

                _selectedOption = value;
                RaisePropertyChanged(nameof(SelectedOption));
            }
        }

        public ObservableCollection<PeriodExtensionViewModel> Periods
        {
            get => _periods;
            set
            {
                if (Equals(Periods, value))
                {
                    return;
                }

                _periods = value;
                RaisePropertyChanged(nameof(Periods));
            }
        }

        /// <summary>
        /// Set together with IsLorbetraPocketSelected by SelectPaymentAsync so that at most one of
        /// the two is true; when both are false, ConfirmExtendAsync asks for a payment method.
        /// </summary>
        public bool IsPaymentGatewaySelected
        {
            get => _isPaymentGatewaySelected;
            set
            {
                if (_isPaymentGatewaySelected == value)
                {
                    return;
                }

                _isPaymentGatewaySelected = value;
                RaisePropertyChanged(nameof(IsPaymentGatewaySelected));
            }
        }

        public bool IsLorbetraPocketSelected
        {
            get => _isLorbetraPocketSelected;
            set
            {
                if (_isLorbetraPocketSelected == value)
                {
                    return;
                }

                _isLorbetraPocketSelected = value;
                RaisePropertyChanged(nameof(IsLorbetraPocketSelected));
            }
        }

        /// <summary>
        /// True when the selected period's price exceeds AvailableCredit; it is recomputed after
        /// credit loads and after a period is picked.
        /// </summary>
        public bool IsPocketMoneyNotEnough
        {
            get => _isNotEnough;
            set
            {
                if (_isNotEnough == value)
                {
                    return;
                }

                _isNotEnough = value;
                RaisePropertyChanged(nameof(IsPocketMoneyNotEnough));
            }
        }

        /// <summary>
        /// The raw rounded credit balance, whereas AvailableCredit below is this balance minus the
        /// deposit held for accepted bookings, floored at zero.
        /// </summary>
        public decimal LorbeTraCredit
        {
            get => _lorbeTraCredit;
            set
            {
                if (Equals(_lorbeTraCredit, value))
                {
                    return;
                }

                _lorbeTraCredit = value;
                RaisePropertyChanged(nameof(LorbeTraCredit));
            }
        }

        public decimal AvailableCredit
        {
            get => _availableCredit;
            set
            {
                if (Equals(_availableCredit, value))
                {
                    return;
                }

                _availableCredit = value;
                RaisePropertyChanged(nameof(AvailableCredit));
            }
        }

        /// <summary>
        /// Price of the selected period; it stays 0 until a period is picked.
        /// </summary>
        public decimal GrandTotal
        {
            get => _grandTotal;
            set
            {
                if (Equals(_grandTotal, value))
                {
                    return;
                }

                _grandTotal = value;
                RaisePropertyChanged(nameof(GrandTotal));
            }
        }

        public DateTime MaxExtendTimeTo
        {
            get => _maxExtendTime;
            set
            {
                if (Equals(_maxExtendTime, value))
                {
                    return;
                }

                _maxExtendTime = value;
                RaisePropertyChanged(nameof(MaxExtendTimeTo));
            }
        }

        public string MaxExtendTimeToMessage
        {
            get => _maxExtendTimeMessage;
            set
            {
                if (string.Equals(_maxExtendTimeMessage, value))
                {
                    return;
                }

                _maxExtendTimeMessage = value;
                RaisePropertyChanged(nameof(MaxExtendTimeToMessage));
            }
        }

        /// <summary>
        /// Starts as Loading and becomes None or Empty once the options request finishes.
        /// </summary>
        public State RentalPeriodState
        {
            get => _periodState;
            set
            {
                if (_periodState == value)
                {
                    return;
                }

                _periodState = value;
                RaisePropertyChanged(nameof(RentalPeriodState));
            }
        }

        private ICommand _selectPeriodCommand;
        private ICommand _confirmCommand;
        private ICommand _goTopupPageCommand;
        private ICommand _selectPayment;
        private ICommand _payCommand;
        private PeriodExtensionViewModel _selectedOption;
        private ObservableCollection<PeriodExtensionViewModel> _periods = new ObservableCollection<PeriodExtensionViewModel>();
        private bool _isPaymentGatewaySelected;
        private bool _isLorbetraPocketSelected;
        private bool _isNotEnough;
        private decimal _lorbeTraCredit;
        private decimal _availableCredit;
        private decimal _grandTotal;
        private DateTime _maxExtendTime;
        private string _maxExtendTimeMessage;
        private State _periodState = State.Loading;
        private TripViewModel _tripVM;
        private UserProfileDTO _profile;

        /// <summary>
        /// Amount held back from the credit balance for each accepted booking, used in
        /// GetAvailablePocketCreditAsync.
        /// </summary>
        int DepositPerBooking = 100;

        public ExtendRentalPeriodPageModel(IRenterService renterService, IUserService userService, IAuthService authService, ISenangPayService senangPayService)
        {
            _renterService = renterService;
            _userService = userService;
            _authService = authService;
            _senangPayService = senangPayService;

            // The command parameter is cast straight to PeriodExtensionViewModel, so the view must
            // bind the tapped item itself.
            SelectPeriodCommand = new Command((selected) => SelectPeriod((PeriodExtensionViewModel)selected));
            ConfirmExtendCommand = new Command(async () => await ConfirmExtendAsync());
            GoTopupPageCommand = new Command(async () => await GoTopupPageAsync());
            // The parameter's ToString() must be "paymentgateway" or "LorbeTraPocket" to have any
            // effect.
            SelectPaymentCommand = new Command(async (paymentMethod) => await SelectPaymentAsync(paymentMethod.ToString()));
        }

        /// <summary>
        /// Only a TripViewModel is kept; with any other init data _tripVM stays null and no
        /// extension options are loaded.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is TripViewModel vm)
            {
                _tripVM = vm;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Drops the checkout subscription added in ConfirmExtendAsync when the page comes back
            // into view, so each new gateway payment starts with a single handler.
            MessagingCenter.Unsubscribe<PaymentWebviewPage, string>(this, "SENANGPAY");

            List<Task> tasks = new List<Task>();

            // The profile is fetched on the first appearance only. Credit and extension options are
            // reloaded every time the page appears, so they follow a top-up and the trip's current
            // end time.
            tasks.Add(GetAvailablePocketCreditAsync());
            if (IsFirstLoad)
            {
                tasks.Add(GetUserProfile());
                IsFirstLoad = false;
            }

            if (_tripVM != null)
            {
                tasks.Add(GetExtensionPeriodOptions());
            }

            // The credit, profile and options requests run concurrently; none of them reads
            // another's result.
            await Task.WhenAll(tasks);
        }

        async Task GoTopupPageAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TopupPageModel>();
            IsPressEnabled = true;
        }

        /// <summary>
        /// The profile supplies name, email and phone for the gateway checkout; if it still cannot
        /// be loaded, the page is closed after an alert.
        /// </summary>
        async Task GetUserProfile()
        {
            if (_profile == null)
            {
                _profile = await _authService.GetUserProfile();
            }

            if (_profile == null)
            {
                Utils.ShowAlert(AppResources.Alert, "Invalid Profile");
                await CoreMethods.PopPageModel(false, true);
            }
        }

        /// <summary>
        /// Unknown method strings leave both selection flags unchanged.
        /// </summary>
        private async Task SelectPaymentAsync(string paymentMethod)
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            switch (paymentMethod)
            {
                case "paymentgateway":
                    IsLorbetraPocketSelected = false;
                    IsPaymentGatewaySelected = true;
                    break;
                case "LorbeTraPocket":
                    IsLorbetraPocketSelected = true;
                    IsPaymentGatewaySelected = false;
                    break;
            }
            IsPressEnabled = true;
        }

        async Task ConfirmExtendAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            if (SelectedOption == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseSelectAExtensionPackage, "Ok");
                return;
            }

            if (!IsPaymentGatewaySelected && !IsLorbetraPocketSelected)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error, AppResources.PleaseSelectAPaymentMethod, "OK");
                return;
            }

            // Credit sufficiency is checked only for the in-app credit path; on shortfall the
            // missing amount is shown and the top-up page opened. Example: AvailableCredit 30 and
            // GrandTotal 45 give -15, shown as 15.
            if (!IsPaymentGatewaySelected)
            {
                decimal creditshort = CheckHowMuchCreditShort();

                if (creditshort < 0)
                {
                    decimal topupCredit = -creditshort;

                    await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error, string.Format(AppResources.InsufficientLorbetraCredit, topupCredit), "OK");
                    await CoreMethods.PushPageModel<LorbeTra.Mobile.PageModel.Payment.TopupPageModel>();
                    return;
                }
            }

            //show popup with car location and confirmation
            var popup = new ExtendRentalPopupPage
            {
                Location = _tripVM.CarCurrentLocationAddress
            };
            // Confirmation popup showing where the car currently is; the extension is submitted
            // only if it closes with true.
            await PopupNavigation.Instance.PushAsync(popup);

            bool isProceed = await popup.PopupClosedTask;

            if (!isProceed)
                return;

            // Presses are blocked only after confirmation, so dismissing the popup leaves the page
            // usable.
            IsPressEnabled = false;

            //submit extend rental period 
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            SubmitExtendRentalPeriodDTO dto = new SubmitExtendRentalPeriodDTO
            {
                ExtensionMinute = SelectedOption.ExtensionMinute,
                TotalPrice = SelectedOption.Price,
                CarRentalRequestId = _tripVM.CarRentalRequestId,
                PaymentMethod = IsLorbetraPocketSelected ? PaymentMethod.InAppCredit : PaymentMethod.OnlineBanking,
            };

            // A positive result is treated as the id of the created extension and becomes part of
            // the gateway order id "EXTEND@<id>".
            int result = await _renterService.SubmitExtendRentalPeriodDTO(dto);
            if (result > 0)
            {
                // The subscription is registered before the web view is pushed, so the payment
                // page's "SENANGPAY" message reaches HandleSenanyPaySuccessPay.
                if (IsPaymentGatewaySelected)
                {
                    //subscribe messaging center
                    MessagingCenter.Subscribe<PaymentWebviewPage, string>(this, "SENANGPAY", (sender, arg) =>
                    {
                        HandleSenanyPaySuccessPay(arg);
                    });

                    //build checkout url
                    SenanyPayCheckoutDTO model = new SenanyPayCheckoutDTO
                    {
                        amount = Utils.RoundingPriceAmount(GrandTotal),
                        detail = $"EXTEND_{dto.ExtensionMinute}_MINUTE",
                        order_id = "EXTEND@" + result,
                        name = _profile.Name,
                        email = _profile.Email,
                        phone = _profile.PhoneNumber
                    };

                    string uri = await _senangPayService.BuildCheckoutURL(model);
                    await CoreMethods.PushPageModel<PaymentWebviewPageModel>(uri);
                }
                else
                {
                    // In-app credit needs no further step; the extension minutes are handed back
                    // to the previous page as the pop result.
                    await CoreMethods.PopPageModel(SelectedOption.ExtensionMinute, false, true);
                }

            }

            // Runs whether or not the submission succeeded; a non-positive result shows no further
            // message.
            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Returns the negative shortfall, or 0 when credit covers the total. Example: 50 - 40
        /// returns 0, while 20 - 40 returns -20.
        /// </summary>
        private decimal CheckHowMuchCreditShort()
        {
            decimal creditShort = AvailableCredit - GrandTotal;

            if (creditShort < 0)
            {
                return creditShort;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs on the main thread because it pushes popups and pops pages from a messaging
        /// callback.
        /// </summary>
        private void HandleSenanyPaySuccessPay(string returnUrl)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                Uri uri = new Uri(returnUrl);
                // The gateway return URL carries its outcome in the query string; only status "1"
                // counts as paid.
                string status = HttpUtility.ParseQueryString(uri.Query).Get("status");
                if (status == "1")
                {
                    // The new end time is the trip's current EndTime plus the bought minutes,
                    // formatted on a 12-hour clock, e.g. 3:00 PM plus 60 shows 04:00 PM.
                    var popup = new ExtendPopupPage { MinutesAdded = SelectedOption.ExtensionMinute, NewEndTime = _tripVM.EndTime.AddMinutes(SelectedOption.ExtensionMinute).ToString("hh:mm tt") };
                    await PopupNavigation.Instance.PushAsync(popup);
                    await CoreMethods.PopPageModel(SelectedOption.ExtensionMinute, false, true);
                }
                else
                {
                    // Any other status shows the gateway's message parameter and keeps the page
                    // open for another attempt.
                    string message = HttpUtility.ParseQueryString(uri.Query).Get("message");
                    await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error, message, "Ok");
                }
            });
        }

        /// <summary>
        /// Rebuilds Periods from the server on every call, so repeated appearances never duplicate
        /// options.
        /// </summary>
        async Task GetExtensionPeriodOptions()
        {
            if (Periods.Count > 0)
            {
                Periods.Clear();
            }

            List<ExtensionPeriodOptionDTO> result = await _renterService.GetExtensionPeriodOptions(_tripVM.CarRentalRequestId);
            if (result?.Count > 0)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    var vm = new PeriodExtensionViewModel();
                    // Id is the option's list index, which SelectPeriod uses to find the tapped
                    // item.
                    vm.Id = i;
                    vm.ExtensionMinute = result[i].ExtensionMinutes;
                    vm.Display = result[i].Display;
                    vm.Price = Utils.RoundingPriceAmount(result[i].Price);
                    Periods.Add(vm);
                }
            }

            if (Periods != null && Periods.Count > 0)
            {
                RentalPeriodState = State.None;
                // The longest option sets the latest possible end time; e.g. options of 30, 60 and
                // 120 minutes with EndTime 3:00 PM give 5:00 PM.
                SetMaxExtendTime(Periods.Max(x => x.ExtensionMinute));
            }
            else
            {
                RentalPeriodState = State.Empty;
                // No options means the trip cannot be extended, and the message says so instead of
                // a time.
                MaxExtendTimeToMessage = AppResources.NotAvailableToExtend;
            }
        }

        private void SetMaxExtendTime(int maxMinutes)
        {
            MaxExtendTimeTo = _tripVM.EndTime.AddMinutes(maxMinutes);
            // Builds the displayed message from the latest possible end time on a 12-hour clock,
            // with a trailing space added.
            MaxExtendTimeToMessage = string.Format(AppResources.ExtendMessage, MaxExtendTimeTo.ToString("hh:mm tt")) + " ";
        }

        async Task GetAvailablePocketCreditAsync()
        {
            //get lorbetra credit amount
            decimal creditBalance = await _userService.GetUserCreditBalance();
            LorbeTraCredit = Utils.RoundingPriceAmount(creditBalance);

            //get deposit amount
            int bookingCount = await _renterService.GetGuestTotalAcceptedBooking();
            // Deposit held scales with the number of accepted bookings. Example: credit 250 and 2
            // bookings hold 200, leaving 50; credit 150 and 2 bookings give -50, floored to 0.
            int depositDeclaimed = DepositPerBooking * bookingCount;
            AvailableCredit = Math.Max(LorbeTraCredit - Utils.RoundingPriceAmount(depositDeclaimed), 0);
            // Re-run here because a top-up changes AvailableCredit while GrandTotal stays as
            // selected.
            CheckPocketEnough();
        }

        private void CheckPocketEnough()
        {
            IsPocketMoneyNotEnough = GrandTotal > AvailableCredit;
        }

        /// <summary>
        /// Recolors every option so that only the tapped one is highlighted, then updates the total
        /// and credit flag.
        /// </summary>
        private void SelectPeriod(PeriodExtensionViewModel selected)
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            foreach (var period in Periods)
            {
                if (period != selected)
                {
                    period.TextColor = Utils.GetPrimaryTextColor();
                    period.BorderColor = Utils.GetSecondaryEntryBorderColor();
                }
                else
                {
                    period.TextColor = Utils.GetPrimaryButtonColor();
                    period.BorderColor = Utils.GetPrimaryButtonColor();
                }
            }

            // The selected item is looked up again in Periods by the index-based Id.
            SelectedOption = Periods.FirstOrDefault(x => x.Id == selected.Id);
            // Replaces GrandTotal with the new period's price; the credit check then uses it.
            GrandTotal = SelectedOption.Price;
            CheckPocketEnough();
            IsPressEnabled = true;
        }
    }
}
