/*
 * Lets a car owner withdraw wallet money to a bank account. Init can seed WalletCredit from a
 * decimal passed in, and each time the view appears the balance and the saved bank account are
 * reloaded together from ICarOwnerService. CashOutCommand runs the checks in IsValidate, then
 * submits a withdrawal request with the account Id and Amount, and pops the page only if the
 * service returns true. The add and change commands both push AddBankAccountPageModel with the
 * current account, and ReverseInit takes the BankAccountViewModel it hands back. The submit and
 * navigation commands share the base IsPressEnabled flag, so a tap while one of them is running is
 * ignored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerEarning
{
    public class CashOutPageModel : BasePageModel
    {
        /// <summary>
        /// Single source for the wallet balance, the saved withdrawal account and the withdrawal
        /// submission.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;

        private ICommand _getWalletCreditCommand;
        private ICommand _addBankAccountCommand;
        private ICommand _getBankAccountCommand;
        private ICommand _changeBankAccountCommand;
        private ICommand _cashOutCommand;
        /// <summary>
        /// Stays null until GetBankAccountAsync finds an account or ReverseInit supplies one, and
        /// IsValidate blocks cash-out while it is null.
        /// </summary>
        private BankAccountViewModel _bankAccount;
        /// <summary>
        /// Rounded available balance, which is the upper limit IsValidate allows for Amount.
        /// </summary>
        private decimal _walletCredit;
        private decimal _amount;

        /// <summary>
        /// Each setter returns early on an equal value, so PropertyChanged is raised only when the
        /// value really changes.
        /// </summary>
        public ICommand GetWalletCreditCommand { get => _getWalletCreditCommand; set { if (Equals(_getWalletCreditCommand, value)) { return; } _getWalletCreditCommand = value; RaisePropertyChanged(); } }
        public ICommand AddBankAccountCommand { get => _addBankAccountCommand; set { if (Equals(_addBankAccountCommand, value)) { return; } _addBankAccountCommand = value; RaisePropertyChanged(); } }
        public ICommand GetBankAccountCommand { get => _getBankAccountCommand; set { if (Equals(_getBankAccountCommand, value)) { return; } _getBankAccountCommand = value; RaisePropertyChanged(); } }
        public ICommand ChangeBankAccountCommand { get => _changeBankAccountCommand; set { if (Equals(_changeBankAccountCommand, value)) { return; } _changeBankAccountCommand = value; RaisePropertyChanged(); } }
        public ICommand CashOutCommand { get => _cashOutCommand; set { if (Equals(_cashOutCommand, value)) { return; } _cashOutCommand = value; RaisePropertyChanged(); } }


        public BankAccountViewModel BankAccount { get=> _bankAccount; set { if (Equals(_bankAccount, value)) { return; } _bankAccount = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Decimal.Equals compares numeric value, so 10.0 and 10.00 count as equal and raise no
        /// notification.
        /// </summary>
        public decimal WalletCredit { get => _walletCredit; set { if (Decimal.Equals(_walletCredit,value)) { return; } _walletCredit = value; RaisePropertyChanged(); } }
        public decimal Amount { get => _amount; set { if (Decimal.Equals(_amount, value)) { return; } _amount = value; RaisePropertyChanged(); } }



        /// <summary>
        /// Each command wraps its async method in an async lambda, so Execute returns before the
        /// work has finished.
        /// </summary>
        public CashOutPageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;

            AddBankAccountCommand = new Command(async () => await AddBankAccountAsync());
            GetBankAccountCommand = new Command(async () => await GetBankAccountAsync());
            ChangeBankAccountCommand = new Command(async () => await ChangeBankAccountAsync());
            CashOutCommand = new Command(async () => await CashOutAsync());
            GetWalletCreditCommand = new Command(async () => await GetWalletCreditAsync());
        }

        /// <summary>
        /// Reads the balance that OwnerEarningPageModel passes when pushing this page; any other
        /// kind of init data is ignored, and the value is shown only until the reload in
        /// ViewIsAppearing replaces it.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                if (initData is decimal credit)
                {
                    WalletCredit = credit;
                }
            }
        }

        /// <summary>
        /// Both requests start at once and Task.WhenAll waits for both, so an exception from either
        /// surfaces in this async void handler.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            await Task.WhenAll(GetWalletCreditAsync(), GetBankAccountAsync());
             
        }

        private async Task GetWalletCreditAsync()
        {
            var wallet = await _carOwnerService.GetCarOwnerwalletTransactions();
            // Only AvailableBalance is used from the wallet response, rounded the same way as on
            // the earnings list.
            WalletCredit = Utils.RoundingPriceAmount(wallet.AvailableBalance);
        }

        /// <summary>
        /// Checks run in a fixed order and only the first failing rule shows a popup, so an Amount
        /// of 0 with no bank account reports only the missing amount.
        /// </summary>
        private async Task<bool> IsValidate()
        {
            if (this.Amount == decimal.Zero)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Error, AppResources.EnterCashOutAmount);

                return false;
            }
            else if (this.Amount > WalletCredit)
            {
                 await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Fail, AppResources.InsufficientAmount);
                 
                return false;
            }
            else if (this.BankAccount == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Fail, AppResources.AddYourBankAccount);

                return false;
            }
            else if (this.BankAccount.Status == BankAccountStatus.Pending)
            {
                // The Pending popup passes an explicit button label through the extra argument.
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Pending, AppResources.AccountUnderReview,AppResources.Confirm);
                
                return false;
            }
            else if (this.BankAccount.Status == BankAccountStatus.Rejected)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Pending, AppResources.InvalidBankAccount, "Ok");

                return false;
            }

            return true;
        }

        /// <summary>
        /// The press guard is cleared at the start so a second tap during validation or submission
        /// returns at once.
        /// </summary>
        private async Task CashOutAsync()
        {
            if (!IsPressEnabled) { return; }
            IsPressEnabled = false;

            // Validation returns early, so the guard must be restored here or the button would
            // stay disabled.
            if (await IsValidate() == false)
            {
                IsPressEnabled = true;
                return;
            }

            // Built only after validation, so BankAccount is not null and Amount is non-zero and
            // within WalletCredit.
            AddWithdrawalRequestDTO addWithdrawalRequestDTO = new AddWithdrawalRequestDTO();
            addWithdrawalRequestDTO.WithdrawalInfoId = this.BankAccount.Id;
            addWithdrawalRequestDTO.Amount = this.Amount;

            var res = await _carOwnerService.SubmitWithdrwalRequest(addWithdrawalRequestDTO);

            // On false the page stays open and the button is re-enabled below, with no popup shown
            // from here.
            if (res)
            {
                await CoreMethods.PopPageModel();
            }

            IsPressEnabled = true;
        }
         
        /// <summary>
        /// Maps the server's withdrawal info into the view model; a null result leaves BankAccount
        /// as it was, including one returned by ReverseInit.
        /// </summary>
        private async Task GetBankAccountAsync()
        { 
            var bank = await _carOwnerService.GetWithdrawalInfo(); 
            
            // Used only to look up a logo by exact bank name; no match leaves Logo null.
            var banks = Utils.GetAllBankViewModel();

            if (bank != null)
            {
                // IsVerified null maps to Pending, true to Verified and false to Rejected, and
                // IsValidate blocks the Pending and Rejected cases.
                BankAccount = new BankAccountViewModel
                {
                    Id = bank.Id,
                    Bank = new BankViewModel
                    {
                        Name = bank.BankName,
                        Logo = banks.FirstOrDefault(x => x.Name == bank.BankName)?.Logo,
                    },
                    AccName = bank.BeneficiaryName,
                    AccNo = bank.AccountNumber,
                    BankStatementUrl = bank.PhotoUrl,
                    Status = bank.IsVerified.HasValue ? (bank.IsVerified.Value ? BankAccountStatus.Verified : BankAccountStatus.Rejected) : BankAccountStatus.Pending,
                    IsSelected = true
                };
            }
        }

        /// <summary>
        /// Behaves the same as AddBankAccountAsync; both push the account page with the current
        /// BankAccount.
        /// </summary>
        private async Task ChangeBankAccountAsync()
        {
            if (!IsPressEnabled) { return; }
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<AddBankAccountPageModel>(BankAccount);

            IsPressEnabled = true;
        }

        private async Task AddBankAccountAsync()
        {
            if (!IsPressEnabled) { return; }
            IsPressEnabled = false;

            // BankAccount may be null here when the owner has no saved account yet.
            await CoreMethods.PushPageModel<AddBankAccountPageModel>(BankAccount);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Only a BankAccountViewModel returned from the account page replaces the current account;
        /// other returned data is ignored.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            if (returnedData is BankAccountViewModel bankAccount)
            {
                if(bankAccount != null)
                {
                    this.BankAccount = bankAccount;
                }
            }
        }

    }
}
