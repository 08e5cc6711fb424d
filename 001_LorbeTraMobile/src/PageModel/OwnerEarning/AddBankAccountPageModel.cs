/*
 * Collects the bank-account details for receiving payouts: holder name, bank, account number and a
 * photo of a bank statement. The bank is picked on a separate selection page; PopBankAsync opens
 * it, and the choice comes back through ReverseInit. Init can prefill the fields from an existing
 * account. ConfirmDetailAsync runs IsValidate, asks the user to confirm, sends the details and
 * photo stream to the car-owner service, and on success pops back with a pending account model.
 * The commands share the base IsPressEnabled flag, which blocks a second tap while one of them is
 * running.
 */
using FreshMvvm;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerEarning
{
    public class AddBankAccountPageModel : BasePageModel
    {
        /// <summary>
        /// Each command wraps its async method in a lambda. Command does not await that lambda, so
        /// the IsPressEnabled checks inside the methods are what stop overlapping runs.
        /// </summary>
        public AddBankAccountPageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            TakePhotoCommand = new Command(async () => await TakePhotoAsync());
            ClearPhotoCommand = new Command(async () => await ClearPhotoAsync());
            PopBankCommand = new Command(async () => await PopBankAsync());
            ConfirmDetailCommand = new Command(async () => await ConfirmDetailAsync());
        }

        private readonly ICarOwnerService _carOwnerService;
        private ICommand _popBankCommand;
        private ICommand _takePhotoCommand;
        private ICommand _clearPhotoCommand;
        private ICommand _confirmDetailCommand;
        private string _accountName;
        private string _bankAccountNumber;
        private string _bankName;
        /// <summary>
        /// Holds the photo taken on this page. IsValidate requires this field, not the preview, and
        /// ConfirmDetailAsync uploads it.
        /// </summary>
        private MediaFile _bankStatement;
        private string _accountNameError;
        private string _bankNameError;
        private string _bankAccountNumberError;
        private string _bankStatementError;
        /// <summary>
        /// Init and ReverseInit set SelectedBank and BankName together. Validation checks BankName,
        /// while the outgoing DTO takes its bank name from SelectedBank.
        /// </summary>
        private BankViewModel _selectedBank;
        /// <summary>
        /// The preview bound by the view. It is either a URI to a stored statement or a stream over
        /// the photo just taken.
        /// </summary>
        private ImageSource _uploadedBankStatement;

        public ICommand PopBankCommand
        {
            get => _popBankCommand;
            set
            {
                if (Equals(_popBankCommand, value))
                {
                    return;
                }
                _popBankCommand = value;
                RaisePropertyChanged(nameof(PopBankCommand));
            }
        }

        public ICommand TakePhotoCommand
        {
            get => _takePhotoCommand;
            set
            {
                if (Equals(_takePhotoCommand, value))
                {
                    return;
                }
                _takePhotoCommand = value;
                RaisePropertyChanged(nameof(TakePhotoCommand));
            }
        }

        public ICommand ClearPhotoCommand
        {
            get => _clearPhotoCommand;
            set
            {
                if (Equals(_clearPhotoCommand, value))
                {
                    return;
                }
                _clearPhotoCommand = value;
                RaisePropertyChanged(nameof(ClearPhotoCommand));
            }
        }

        public ICommand ConfirmDetailCommand
        {
            get => _confirmDetailCommand;
            set
            {
                if (Equals(_confirmDetailCommand, value))
                {
                    return;
                }
                _confirmDetailCommand = value;
                RaisePropertyChanged(nameof(ConfirmDetailCommand));
            }
        }

        public string AccountName
        {
            get => _accountName;
            set
            {
                if (string.Equals(_accountName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _accountName = value;
                RaisePropertyChanged(nameof(AccountName));
            }
        }

        public string BankAccountNumber
        {
            get => _bankAccountNumber;
            set
            {
                if (string.Equals(_bankAccountNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bankAccountNumber = value;
                RaisePropertyChanged(nameof(BankAccountNumber));
            }
        }

        public string BankName
        {
            get => _bankName;
            set
            {
                if (string.Equals(_bankName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bankName = value;
                RaisePropertyChanged(nameof(BankName));
            }
        }

        public string AccountNameError
        {
            get => _accountNameError;
            set
            {
                if (string.Equals(_accountNameError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _accountNameError = value;
                RaisePropertyChanged(nameof(AccountNameError));
            }
        }

        public string BankNameError
        {
            get => _bankNameError;
            set
            {
                if (string.Equals(_bankNameError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bankNameError = value;
                RaisePropertyChanged(nameof(BankNameError));
            }
        }

        public string BankAccountNumberError
        {
            get => _bankAccountNumberError;
            set
            {
                if (string.Equals(_bankAccountNumberError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bankAccountNumberError = value;
                RaisePropertyChanged(nameof(BankAccountNumberError));
            }
        }

        public string BankStatementError
        {
            get => _bankStatementError;
            set
            {
                if (string.Equals(_bankStatementError, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bankStatementError = value;
                RaisePropertyChanged(nameof(BankStatementError));
            }
        }

        public BankViewModel SelectedBank
        {
            get => _selectedBank;
            set
            {
                if (Equals(_selectedBank, value))
                {
                    return;
                }
                _selectedBank = value;
                RaisePropertyChanged(nameof(SelectedBank));
            }
        }

        public ImageSource UploadedBankStatement
        {
            get => _uploadedBankStatement;
            set
            {
                if (Equals(_uploadedBankStatement, value))
                {
                    return;
                }
                _uploadedBankStatement = value;
                RaisePropertyChanged(nameof(UploadedBankStatement));
            }
        }

        private async Task PopBankAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            // Passes the current bank so the selection page can start from it. IsPressEnabled is
            // restored once the push itself completes, not when that page closes.
            await CoreMethods.PushPageModel<PageModel.Payment.SelectBankPageModel>(SelectedBank);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Prefills the fields from an existing account. Only the preview is set from
        /// BankStatementUrl and _bankStatement stays null, so IsValidate still needs a newly taken
        /// photo before the account can be confirmed.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                if (initData is BankAccountViewModel bankAccountModal)
                {
                    AccountName = bankAccountModal.AccName;
                    SelectedBank = bankAccountModal.Bank;
                    BankName = bankAccountModal.Bank.Name;
                    BankAccountNumber = bankAccountModal.AccNo;
                    if (!string.IsNullOrEmpty(bankAccountModal.BankStatementUrl))
                    {
                        UploadedBankStatement = ImageSource.FromUri(new Uri(bankAccountModal.BankStatementUrl));
                    }
                }
            }
        }

        private async Task ClearPhotoAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            // Clearing both the file and the preview makes the next IsValidate stop at the
            // statement check.
            _bankStatement = null;
            UploadedBankStatement = null;
            IsPressEnabled = true;
        }

        private async Task TakePhotoAsync()
        {
            // Permission is checked before the press guard, so a refused permission returns
            // without changing IsPressEnabled.
            bool isPhotoPersmissionGranted = await PermissionUtils.IsPhotoAccessPermissionGranted();
            if (!isPhotoPersmissionGranted)
            {
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            var mediaFile = await Utils.TakePhotoAsync(false);

            // A null result leaves any earlier photo and its preview unchanged.
            if (mediaFile != null)
            {
                _bankStatement = mediaFile;
                // The factory reads the field whenever the image source asks for data, so each
                // load opens a new stream.
                UploadedBankStatement = ImageSource.FromStream(() => { return _bankStatement.GetStreamWithImageRotatedForExternalStorage(); });
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Checks the fields in a fixed order and returns at the first gap, so one call sets at
        /// most one error. For example, with both name and bank empty, only AccountNameError is
        /// filled. IsNullOrEmpty accepts whitespace-only text. Error properties that were set
        /// earlier keep their text here.
        /// </summary>
        private bool IsValidate()
        {
            if (string.IsNullOrEmpty(AccountName))
            {
                AccountNameError = $"{string.Format(AppResources.IsRequired, AppResources.BankAccountHolderFullName)} ";
                return false;
            }

            if (string.IsNullOrEmpty(BankName))
            {
                BankNameError = $"{string.Format(AppResources.IsRequired, AppResources.Bank)} ";
                return false;
            }

            if (string.IsNullOrEmpty(BankAccountNumber))
            {
                BankAccountNumberError = $"{string.Format(AppResources.IsRequired, AppResources.BankAccountNumber)} ";
                return false;
            }

            if (_bankStatement == null)
            {
                BankStatementError = $"{string.Format(AppResources.IsRequired, AppResources.BankStatement)} ";
                return false;
            }

            return true;
        }

        private async Task ConfirmDetailAsync()
        {
            if (!IsValidate())
            {
                return;
            }
            // Nothing is built or sent unless the question popup returns true.
            var confirmPopup = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmAddBankAccount, AppResources.SecurityReasons, AppResources.Confirm, AppResources.Cancel, true);
            if (confirmPopup)
            {
                // This result popup is awaited before the service call. It therefore appears
                // whatever AddWithdrwalInfo later returns.
                await PopupUtils.ShowResultPopupAsync(PopupType.Info, AppResources.SubmittedForApproval, AppResources.AccountUnderReview, AppResources.Confirm, true);
                var bankAccount = new BankAccountViewModel()
                {
                    AccName = AccountName,
                    AccNo = BankAccountNumber,
                    Bank = SelectedBank,
                    BankStatementMedia = _bankStatement,
                    Status = LorbeTra.Mobile.Enum.BankAccountStatus.Pending
                };
                var addWithdrawalDTO = new DTO.Payment.AddWithdrawalInfoDTO();
                addWithdrawalDTO.BankName = bankAccount.Bank.Name;
                addWithdrawalDTO.AccountNumber = bankAccount.AccNo;
                addWithdrawalDTO.BeneficiaryName = bankAccount.AccName;
                // The photo goes to the service as the stream returned by the media plugin's
                // rotation helper.
                addWithdrawalDTO.Photo = _bankStatement.GetStreamWithImageRotatedForExternalStorage();
                // On true, the account model reaches the previous page's ReverseInit through
                // PopPageModel. On false, the page stays open with all its entries.
                if (await _carOwnerService.AddWithdrwalInfo(addWithdrawalDTO))
                    await CoreMethods.PopPageModel(bankAccount);
            }
        }

        /// <summary>
        /// Receives the bank chosen on the page that PopBankAsync opened. Returned data of any
        /// other type is ignored.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            if (returnedData is BankViewModel bank)
            {
                if (bank != null)
                {
                    SelectedBank = bank;
                    BankName = bank.Name;
                }
            }
        }
    }
}
