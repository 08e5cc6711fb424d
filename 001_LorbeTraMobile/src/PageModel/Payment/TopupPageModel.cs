/*
 * Tops up the user's wallet through a hosted payment page. On each appearance it makes sure a user
 * profile and a gateway credential are loaded, and leaves the page if either cannot be fetched.
 * TopupAsync asks the payment service to create a top-up record, then subscribes to the web-view
 * result message and builds a checkout URL for the created record. Next it pushes the web-view
 * page with that URL. The message handler reads the returned URL's query to report success or
 * failure, and the subscription is dropped the next time this page appears.
 */
using FreshMvvm;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.SenangPay;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.DTO.SenangPay;
using LorbeTra.Mobile.Page.Payment;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class TopupPageModel : BasePageModel
    {
        public TopupPageModel(IPaymentService paymentService,
                              IAuthService authService,
                              ISenangPayService senangPayService)
        {
            _paymentService = paymentService;
            _authService = authService;
            _senangPayService = senangPayService;
            TopupCommand = new Command(async () => await TopupAsync());
            // The parameter is converted to text and parsed as an int; for example, "50" sets
            // TopupAmount to 50. A null or non-numeric parameter throws.
            ChoseTopupAmountCommand = new Command((object amount) => ChoseTopupAmount(int.Parse(amount.ToString())));
        }

        private readonly IPaymentService _paymentService;
        private readonly IAuthService _authService;
        private readonly ISenangPayService _senangPayService;
        private CardViewModel _primaryCard = new CardViewModel();
        private ICommand _chooseOtherCardCommand;
        private ICommand _getPrimaryCardCommand;
        private ICommand _topupCommand;
        private ICommand _selectPaymentCommand;
        private ICommand _choseTopupAmountCommand;
        private bool _isCardSelected;
        private bool _isEWalletSelected;
        private bool _isOnlineBankingSelected;
        private bool _isLorbetraPocketSelected;
        private bool _isPocketMoneyNotEnough;
        private int _topupAmount;
        private EWalletViewModel _selectedEWallet;
        private BankViewModel _selectedBanking;
        /// <summary>
        /// The credential and the profile are cached. Each is fetched only while still null, so
        /// later appearances reuse them.
        /// </summary>
        private GetPaymentGatewayCredentialDTO _paymentCredential;
        private UserProfileDTO _profile;
        /// <summary>
        /// The record id returned by TopupWallet. It becomes part of the checkout order id.
        /// </summary>
        private int _newTopupId;

        public CardViewModel PrimaryCard
        {
            get => _primaryCard;
            set
            {
                if (Equals(_primaryCard, value))
                {
                    return;
                }
                _primaryCard = value;
                RaisePropertyChanged(nameof(PrimaryCard));
            }
        }

        public ICommand ChooseOtherCardCommand
        {
            get => _chooseOtherCardCommand;
            set
            {
                if (Equals(_chooseOtherCardCommand, value))
                {
                    return;
                }
                _chooseOtherCardCommand = value;
                RaisePropertyChanged(nameof(ChooseOtherCardCommand));
            }
        }

        public ICommand GetPrimaryCardCommand
        {
            get => _getPrimaryCardCommand;
            set
            {
                if (Equals(_getPrimaryCardCommand, value))
                {
                    return;
                }
                _getPrimaryCardCommand = value;
                RaisePropertyChanged(nameof(GetPrimaryCardCommand));
            }
        }

        public ICommand TopupCommand
        {
            get => _topupCommand;
            set
            {
                if (Equals(_topupCommand, value))
                {
                    return;
                }
                _topupCommand = value;
                RaisePropertyChanged(nameof(TopupCommand));
            }
        }

        public ICommand SelectPaymentCommand
        {
            get => _selectPaymentCommand;
            set
            {
                if (Equals(_selectPaymentCommand, value))
                {
                    return;
                }
                _selectPaymentCommand = value;
                RaisePropertyChanged(nameof(SelectPaymentCommand));
            }
        }

        public ICommand ChoseTopupAmountCommand
        {
            get => _choseTopupAmountCommand;
            set
            {
                if (Equals(_choseTopupAmountCommand, value))
                {
                    return;
                }
                _choseTopupAmountCommand = value;
                RaisePropertyChanged(nameof(ChoseTopupAmountCommand));
            }
        }
        public bool IsCardSelected
        {
            get => _isCardSelected;
            set
            {
                if (_isCardSelected == value)
                {
                    return;
                }
                _isCardSelected = value;
                RaisePropertyChanged(nameof(IsCardSelected));
            }
        }
        public bool IsEWalletSelected
        {
            get => _isEWalletSelected;
            set
            {
                if (_isEWalletSelected == value)
                {
                    return;
                }
                _isEWalletSelected = value;
                RaisePropertyChanged(nameof(IsEWalletSelected));
            }
        }
        public bool IsOnlineBankingSelected
        {
            get => _isOnlineBankingSelected;
            set
            {
                if (_isOnlineBankingSelected == value)
                {
                    return;
                }
                _isOnlineBankingSelected = value;
                RaisePropertyChanged(nameof(IsOnlineBankingSelected));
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
                RaisePropertyChanged(nameof(IsPocketMoneyNotEnough));
            }
        }

        public int TopupAmount
        {
            get => _topupAmount;
            set
            {
                if (_topupAmount == value)
                {
                    return;
                }
                _topupAmount = value;
                RaisePropertyChanged(nameof(TopupAmount));
            }
        }

        public EWalletViewModel SelectedEWallet
        {
            get => _selectedEWallet;
            set
            {
                if (Equals(_selectedEWallet, value))
                {
                    return;
                }
                _selectedEWallet = value;
                RaisePropertyChanged(nameof(SelectedEWallet));
            }
        }

        public BankViewModel SelectedBanking
        {
            get => _selectedBanking;
            set
            {
                if (Equals(_selectedBanking, value))
                {
                    return;
                }
                _selectedBanking = value;
                RaisePropertyChanged(nameof(SelectedBanking));
            }
        }

        /// <summary>
        /// Runs on every appearance. The profile is loaded first; if it cannot be loaded, the page
        /// is popped and the credential fetch is skipped.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            await GetUserProfile();
            if (_profile != null)
                await GetPaymentGatewayCredentials();
            // Removes the handler that TopupAsync added, for example when returning from the web
            // view. The next top-up then subscribes again and has only one handler for the key.
            MessagingCenter.Unsubscribe<PaymentWebviewPage, string>(this, "SENANGPAY");
        }

        /// <summary>
        /// Acts as a gate: if no credential can be fetched, the user gets an alert and the page is
        /// popped.
        /// </summary>
        private async Task GetPaymentGatewayCredentials()
        {
            if (_paymentCredential == null)
                _paymentCredential = await _paymentService.GetPaymentGatewayCredential();
            if (_paymentCredential == null)
            {
                Utilities.Utils.ShowAlert(AppResources.Alert, "Payment server down, please try again later");
                await CoreMethods.PopPageModel(false, true);
            }
        }

        private async Task GetUserProfile()
        {
            if (_profile == null)
                _profile = await _authService.GetUserProfile();
            if (_profile == null)
            {
                Utilities.Utils.ShowAlert(AppResources.Alert, "Invalid Profile");
                await CoreMethods.PopPageModel(false, true);
            }
        }

        private void ChoseTopupAmount(int amount)
        {
            TopupAmount = amount;
        }

        private async Task TopupAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            // This check runs before IsPressEnabled is cleared, so after the alert the button
            // still works.
            if (TopupAmount <= 0)
            {
                Utilities.Utils.ShowAlert(AppResources.Error, AppResources.TopupAmountMustGreaterThanZero);
                return;
            }
            IsPressEnabled = false;
            await Utilities.PopupUtils.ShowLoadingPopupAsync("Loading...");
            _newTopupId = await _paymentService.TopupWallet(TopupAmount);
            // Only a positive id goes on to checkout. Zero or less just hides the loading popup
            // and re-enables the button, with no message.
            if (_newTopupId > 0)
            {
                // The subscription is made before the web view is pushed, so the handler exists
                // before that page can send its result.
                MessagingCenter.Subscribe<PaymentWebviewPage, string>(this, "SENANGPAY", (sender, arg) => HandleSenanyPaySuccessPay(arg));
                // The order id ties the payment to the created record; for example, id 42 gives
                // "TOPUP@42". Name, email and phone come from the cached profile, which
                // ViewIsAppearing loaded.
                var checkoutModel = new SenanyPayCheckoutDTO() { amount = Utilities.Utils.RoundingPriceAmount(TopupAmount), order_id = "TOPUP@" + _newTopupId, name = _profile.Name, email = _profile.Email, phone = _profile.PhoneNumber };
                checkoutModel.detail = string.Format("TOP_UP_CREDIT_{0}", checkoutModel.amount);
                var returnUrl = await _senangPayService.BuildCheckoutURL(checkoutModel);
                // The built URL is the init data for the web-view page. The loading popup is
                // hidden only after this push completes.
                await CoreMethods.PushPageModel<PaymentWebviewPageModel>(returnUrl, false, true);
            }
            await Utilities.PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Marshals to the main thread because it shows popups and navigates. Only a status query
        /// value of exactly "1" counts as success; for example, a URL ending in "?status=1" shows
        /// the success popup and pops the page. Any other or missing status shows the "message"
        /// query value as an error, and the page stays open.
        /// </summary>
        private void HandleSenanyPaySuccessPay(string returnUrl)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                Uri uri = new Uri(returnUrl);
                var status = HttpUtility.ParseQueryString(uri.Query).Get("status");
                if (status == "1")
                {
                    await Utilities.PopupUtils.ShowResultPopupAsync(PopupType.Successful, AppResources.TopupSuccessful, AppResources.TopupSuccessfully, "Ok", false);
                    await CoreMethods.PopPageModel(false, true);
                }
                else
                {
                    var msg = HttpUtility.ParseQueryString(uri.Query).Get("message");
                    await Utilities.PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error, msg, "Ok", false);

                }
            });
        }

    }
}
