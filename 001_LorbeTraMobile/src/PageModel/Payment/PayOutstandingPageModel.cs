/*
 * Lets the user pay an outstanding bill from in-app credit or through a web payment gateway. When
 * the page appears, it copies the rounded subtotal from Init into GrandTotal. It then loads the
 * credit balance and the profile in parallel, and only after both finish does it flag whether
 * spendable credit falls short. SelectPaymentCommand sets one method flag and clears the other.
 * PayAsync checks those flags, posts the bill and, on the gateway path, opens a checkout page
 * whose result comes back as a message carrying a return URL. The commands share IsPressEnabled as
 * a guard against repeated taps while navigation or payment is in progress.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.SenangPay;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.DTO.SenangPay;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.PageModel.Bookings;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Payment.Enum;
using Xamarin.Forms;
using PaymentMethod = LorbeTra.Mobile.Enum.PaymentMethod;
using LorbeTra.Mobile.Page.Payment;
using LorbeTra.Mobile.DTO.Auth;


namespace LorbeTra.Mobile.PageModel.Payment
{
    public class PayOutstandingPageModel : BasePageModel
    {
        /// <summary>
        /// The constructor injects these services; _senangPayService builds the gateway checkout
        /// URL, and _renterService supplies the accepted booking count used to hold back credit.
        /// </summary>
        private readonly IPaymentService _paymentService;
        private readonly IUserService _userService;
        private readonly IAuthService _authService;
        private readonly ISenangPayService _senangPayService;
        private readonly IRenterService _renterService;

        private ICommand _payCommand;
        private ICommand _getPocketCredit;
        private ICommand _goTncPageCommand;
        private ICommand _selectPaymentCommand;
        private ICommand _topupCommand;
        private ICommand _checkPocketEnoughCommand;

        public ICommand GetPocketCreditCommand
        {
            get => _getPocketCredit;
            set
            {
                // Don't run if same value
                if (Equals(_getPocketCredit, value))
                {
                    return;
                }

                _getPocketCredit = value;
                RaisePropertyChanged("GetPocketCreditCommand");
            }
        }

        public ICommand PayCommand
        {
            get => _payCommand;
            set
            {
                // Don't run if same value
                if (Equals(_payCommand, value))
                {
                    return;
                }

                _payCommand = value;
                RaisePropertyChanged("PayCommand");
            }
        }

        public ICommand GoTncPageCommand
        {
            get => _goTncPageCommand;
            set
            {
                // Don't run if same value
                if (Equals(_goTncPageCommand, value))
                {
                    return;
                }

                _goTncPageCommand = value;
                RaisePropertyChanged("GoTncPageCommand");
            }
        }

        public ICommand SelectPaymentCommand
        {
            get => _selectPaymentCommand;
            set
            {
                // Don't run if same value
                if (Equals(_selectPaymentCommand, value))
                {
                    return;
                }

                _selectPaymentCommand = value;
                RaisePropertyChanged("SelectPaymentCommand");
            }
        }

        public ICommand TopupCommand
        {
            get => _topupCommand;
            set
            {
                // Don't run if same value
                if (Equals(_topupCommand, value))
                {
                    return;
                }

                _topupCommand = value;
                RaisePropertyChanged("TopupCommand");
            }
        }

        public ICommand CheckPocketEnoughCommand
        {
            get => _checkPocketEnoughCommand;
            set
            {
                // Don't run if same value
                if (Equals(_checkPocketEnoughCommand, value))
                {
                    return;
                }

                _checkPocketEnoughCommand = value;
                RaisePropertyChanged("CheckPocketEnoughCommand");
            }
        }

        /// <summary>
        /// The credit balance from the user service, rounded, before any amount is held back.
        /// </summary>
        private decimal _lorbetraCredit;

        public decimal LorbeTraCredit
        {
            get => _lorbetraCredit;
            set
            {
                // Don't run if same value
                if (decimal.Equals(_lorbetraCredit, value))
                {
                    return;
                }
                _lorbetraCredit = value;
                RaisePropertyChanged("LorbeTraCredit");
            }
        }

        /// <summary>
        /// The credit the user may spend: LorbeTraCredit minus the per-booking hold, floored at
        /// zero; PayAsync and CheckPocketEnoughAsync compare it with GrandTotal.
        /// </summary>
        private decimal _availableCredit;

        public decimal AvailableCredit
        {
            get => _availableCredit;
            set
            {
                // Don't run if same value
                if (decimal.Equals(_availableCredit, value))
                {
                    return;
                }
                _availableCredit = value;
                RaisePropertyChanged("AvailableCredit");
            }
        }

        /// <summary>
        /// This flag and IsLorbetraPocketSelected are set only by SelectPaymentAsync, which sets
        /// one and clears the other; PayAsync refuses to go on while both are false.
        /// </summary>
        private bool _isPaymentGatewaySelected;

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
                RaisePropertyChanged("IsPaymentGatewaySelected");
            }
        }

        private bool _isLorbetraPocketSelected;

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
                RaisePropertyChanged("IsLorbetraPocketSelected");
            }
        }

        /// <summary>
        /// True when GrandTotal exceeds AvailableCredit; it is recomputed each time the page
        /// appears.
        /// </summary>
        private bool _isPocketMoneyNotEnough;

        public bool IsPocketMoneyNotEnough
        {
            get => _isPocketMoneyNotEnough;
            set
            {
                if (_isPocketMoneyNotEnough == value)
                {
                    return;
                }
                _isPocketMoneyNotEnough = value;
                RaisePropertyChanged("IsPocketMoneyNotEnough");
            }
        }

        /// <summary>
        /// The amount charged; CalculateGrandTotal copies SubTotal into it without adding anything.
        /// </summary>
        private decimal _grandTotal;

        public decimal GrandTotal
        {
            get => _grandTotal;
            set
            {
                // Don't run if same value
                if (decimal.Equals(_grandTotal, value))
                {
                    return;
                }
                _grandTotal = value;
                RaisePropertyChanged("GrandTotal");
            }
        }

        private decimal _subTotal;

        public decimal SubTotal
        {
            get => _subTotal;
            set
            {
                // Don't run if same value
                if (decimal.Equals(_subTotal, value))
                {
                    return;
                }
                _subTotal = value;
                RaisePropertyChanged("SubTotal");
            }
        }

        /// <summary>
        /// Credit held back for each accepted booking; GetPocketCreditAsync multiplies it by the
        /// accepted booking count.
        /// </summary>
        private int DepositPerBooking = 100;

        /// <summary>
        /// Fetched at most once per page model and reused for the name, email and phone sent to the
        /// gateway checkout.
        /// </summary>
        private UserProfileDTO _profile;

        /// <summary>
        /// Each handler is wrapped in a Command; SelectPaymentCommand passes the string form of the
        /// view's command parameter, which SelectPaymentAsync matches against fixed keys.
        /// </summary>
        public PayOutstandingPageModel(IPaymentService paymentService, IUserService userService, IAuthService authService, ISenangPayService senangPayService, IRenterService renterService)
        {
            _paymentService = paymentService;
            _userService = userService;
            _authService = authService;
            _senangPayService = senangPayService;
            _renterService = renterService;

            PayCommand = new Command(async () =>
            {
                await PayAsync();
            });
            GoTncPageCommand = new Command(async () =>
            {
                await GoTncPageAsync();
            });
            GetPocketCreditCommand = new Command(async () =>
            {
                await GetPocketCreditAsync();
            });
            SelectPaymentCommand = new Command<object>(async (paymentMethod) =>
            {
                await SelectPaymentAsync(paymentMethod.ToString());
            });
            TopupCommand = new Command(async () =>
            {
                await TopupAsync();
            });
            CheckPocketEnoughCommand = new Command(async () =>
            {
                await CheckPocketEnoughAsync();
            });
        }


        /// <summary>
        /// initData should be the outstanding subtotal as a decimal; any other value leaves
        /// SubTotal, and so GrandTotal, at 0.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is decimal subTotal)
            {
                SubTotal = Utils.RoundingPriceAmount(subTotal);
            }
        }

        /// <summary>
        /// Calls the auth service only when no profile is cached, so later appearances reuse the
        /// first result.
        /// </summary>
        private async Task GetUserProfile()
        {
            // load from cache
            if (_profile == null)
            {
                _profile = await _authService.GetUserProfile();
            }

            // invalid profile
            if (_profile == null)
            {
                Utils.ShowAlert(AppResources.Alert, "Invalid Profile");
                // With no profile the page is popped, but the caller does not stop, so
                // ViewIsAppearing still runs the shortfall check.
                await CoreMethods.PopPageModel(animate: true, modal: false);
                return;
            }
        }

        /// <summary>
        /// Must run before the shortfall check in ViewIsAppearing, which reads GrandTotal.
        /// </summary>
        private void CalculateGrandTotal()
        {
            GrandTotal = SubTotal;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Removes the gateway callback subscription that PayAsync made, each time this page
            // shows again; PayAsync subscribes anew before every checkout.
            MessagingCenter.Unsubscribe<PaymentWebviewPage, string>(this, "SENANGPAY");

            CalculateGrandTotal();
            // The shortfall check waits for both loads because it reads AvailableCredit; coming
            // back from the top-up page reruns this sequence with a fresh balance.
            await Task.WhenAll(GetPocketCreditAsync(), GetUserProfile());
            await CheckPocketEnoughAsync();
        }

        private async Task TopupAsync()
        {
            // Blocks re-entry while the push is in progress; the flag is restored once the push
            // completes.
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<TopupPageModel>();

            IsPressEnabled = true;
        }

        /// <summary>
        /// Sets the flag from the current credit, so a top-up clears it again.
        /// </summary>
        private async Task CheckPocketEnoughAsync()
        {
            // Example: with GrandTotal 180 and AvailableCredit 150 the flag is set; a top-up that
            // lifts AvailableCredit to 200 clears it on the next appearance.
            IsPocketMoneyNotEnough = GrandTotal > AvailableCredit;
        }

        private async Task GetPocketCreditAsync()
        {
            var creditBalance = await _userService.GetUserCreditBalance();
            LorbeTraCredit = Utils.RoundingPriceAmount(creditBalance);

            // Each accepted booking holds back DepositPerBooking of credit from spending.
            var accepterBookingCount = await _renterService.GetGuestTotalAcceptedBooking();
            var commitment = DepositPerBooking * accepterBookingCount;
            // Example: a balance of 350 with 2 accepted bookings holds back 2 × 100 = 200, leaving
            // 150; a balance of 150 would give -50, which Math.Max raises to 0.
            AvailableCredit = Math.Max(LorbeTraCredit - Utils.RoundingPriceAmount(commitment), 0);
        }

        private async Task SelectPaymentAsync(string paymentMethod)
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // The keys come from the view's command parameter; an unknown key leaves both flags as
            // they were.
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
                default:
                    break;
            }

            IsPressEnabled = true;
        }

        private async Task PayAsync()
        {
            if (!IsPressEnabled)
                return;

            // Both validation checks run before IsPressEnabled is cleared, so the button stays
            // usable after their popups close.
            if (!IsPaymentGatewaySelected && !IsLorbetraPocketSelected)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error,
                        AppResources.PleaseSelectAPaymentMethod, "OK");
                return;
            }

            // With the pocket chosen, a negative shortfall means AvailableCredit cannot cover
            // GrandTotal; the message shows GrandTotal.
            if (!IsPaymentGatewaySelected && this.CheckHowMuchCreditShort() < 0)
            {
                var gt = this.GrandTotal;
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error,
                        string.Format(AppResources.InsufficientLorbetraCreditTopupMin, gt), "OK");

                return;
            }

            IsPressEnabled = false;

            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            var model = new PayOutstandingBillDTO();
            model.Amount = GrandTotal;
            // The pocket maps to InAppCredit and the gateway to OnlineBanking.
            model.PaymentMethod = this.IsLorbetraPocketSelected ? PaymentMethod.InAppCredit : PaymentMethod.OnlineBanking;

            var ret = await _paymentService.PayOutstandingBill(model);

            // A positive result is used as the bill id in the gateway order_id. A result of 0 or
            // less skips both branches, so the loading popup is hidden and nothing else is shown.
            if (ret > 0)
            {
                // Payment gateway
                if (IsPaymentGatewaySelected)
                {
                    // Register for inapp payment callback
                    MessagingCenter.Subscribe<PaymentWebviewPage, string>(this, "SENANGPAY", (sender, arg) =>
                    {
                        this.HandleSenanyPaySuccessPay(arg);
                    });

                    var model2 = new SenanyPayCheckoutDTO();
                    model2.amount = Utils.RoundingPriceAmount(GrandTotal);
                    model2.detail = $"Outstanding_{model2.amount}";
                    // Example: bill id 42 gives order_id OUTSTANDING@42; detail embeds the rounded
                    // amount.
                    model2.order_id = $"OUTSTANDING@{ret.ToString()}";

                    // Relies on the profile that GetUserProfile cached during ViewIsAppearing.
                    model2.name = _profile.Name;
                    model2.email = _profile.Email;
                    model2.phone = _profile.PhoneNumber;

                    var paymentUrl = await _senangPayService.BuildCheckoutURL(model2);

                    await CoreMethods.PushPageModel<PaymentWebviewPageModel>(paymentUrl);
                }
                // Lorbetra Pocket
                else
                {                    
                    // The pocket path has no further step here; the page closes once the call
                    // returns a positive result.
                    await CoreMethods.PopPageModel(animate: true, modal: false);
                }
            }

            // Runs after either branch and when the result is not positive; on the gateway path it
            // runs once the checkout page has been pushed.
            await PopupUtils.HideLoadingPopupAsync();

            IsPressEnabled = true;
        }

        /// <summary>
        /// Returns the shortfall as a negative number, or 0 when credit covers the total. Example:
        /// 150 available and 180 due returns -30, while 200 available returns 0.
        /// </summary>
        decimal CheckHowMuchCreditShort()
        {
            var difference = AvailableCredit - GrandTotal;

            if (difference < 0)
            {
                return difference;
            }

            return 0;
        }

        /// <summary>
        /// Uses the same press guard as TopupAsync around showing the booking terms page.
        /// </summary>
        private async Task GoTncPageAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<BookingTncPageModel>();

            IsPressEnabled = true;
        }

        /// <summary>
        /// Handles the return URL posted by the checkout page, on the main thread because it shows
        /// popups and navigates. A status query value of "1" shows a success popup and pops this
        /// page with true as the result. Any other status shows the URL's message query value.
        /// </summary>
        private void HandleSenanyPaySuccessPay(string returnUrl)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var uri = new Uri(returnUrl);
                var queryDictionary = HttpUtility.ParseQueryString(uri.Query);
                var status = queryDictionary.Get("status");

                if (status == "1")
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Successful, AppResources.Success, AppResources.OutstandingPaymentSuccessful, "Ok");

                    await CoreMethods.PopPageModel((object)true);
                }
                else
                {
                    var message = queryDictionary.Get("message");

                    await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error, message, "Ok");
                }
            });
        }
    }
}
