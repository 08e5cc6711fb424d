/*
 * Shows the details of one withdrawal of an owner's earnings: bank name, account number, bank
 * logo, processing time and whether it has been processed. Init takes the transaction. Each time
 * the view appears, the bank list is loaded if it is still empty. When the transaction carries a
 * withdrawal request id, that request is fetched from the car-owner service and copied into the
 * bound properties. The logo is found by matching the request's bank name against the local bank
 * list.
 */
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.PageModel.OwnerEarning
{
    public class WithdrawalDetailPageModel : BasePageModel
    {
        #region Services
        private readonly ICarOwnerService _carOwnerService;
        #endregion

        #region Variables
        /// <summary>
        /// Local bank list used only to find a logo by name; it is filled on the first appearance.
        /// </summary>
        private List<BankViewModel> Banks = new List<BankViewModel>();
        private OwnerTransactionViewModel _transaction;
        public OwnerTransactionViewModel Transaction
        {
            get => _transaction;
            set
            {
                if (Equals(_transaction, value))
                {
                    return;
                }

                _transaction = value;
                RaisePropertyChanged(nameof(Transaction));
            }
        }

        /// <summary>
        /// Filled from the request's bank name.
        /// </summary>
        private string _bankBeneName;
        public string BankBeneName { 
            get => _bankBeneName;
            set
            {
                if (string.Equals(_bankBeneName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bankBeneName = value;
                RaisePropertyChanged(nameof(BankBeneName));
            }
        }
        private string _bankAccNumber;
        public string BankAccNumber
        {
            get => _bankAccNumber;
            set
            {
                if (string.Equals(_bankAccNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bankAccNumber = value;
                RaisePropertyChanged(nameof(BankAccNumber));
            }
        }

        private string _bankLogo;
        public string BankLogo
        {
            get => _bankLogo;
            set
            {
                if (string.Equals(_bankLogo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bankLogo = value;
                RaisePropertyChanged(nameof(BankLogo));
            }
        }

        /// <summary>
        /// Keeps its previous value, DateTime.MinValue at first, when the request has no processing
        /// time.
        /// </summary>
        private DateTime _processedAt;
        public DateTime ProcessedAt
        {
            get => _processedAt;
            set
            {
                if (DateTime.Equals(_processedAt, value))
                {
                    return;
                }

                _processedAt = value;
                RaisePropertyChanged(nameof(ProcessedAt));
            }
        }

        private bool _isProcessed;
        public bool IsProcessed
        {
            get => _isProcessed;
            set
            {
                if (_isProcessed == value)
                {
                    return;
                }

                _isProcessed = value;
                RaisePropertyChanged(nameof(IsProcessed));
            }
        }
        #endregion

        #region Methods      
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
        #endregion

        #region Constructor
        /// <summary>
        /// Only the help-center command is created, and it delegates to the shared Utils helper.
        /// </summary>
        public WithdrawalDetailPageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
        }


        /// <summary>
        /// Any argument other than an OwnerTransactionViewModel leaves Transaction null.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is OwnerTransactionViewModel transaction)
            {
                Transaction = transaction;
            }
        }

        /// <summary>
        /// Runs on every appearance, so the withdrawal request is fetched again each time the page
        /// is shown, while the bank list is fetched only while it is empty.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            //Get a list of bank for logo purpose
            if (Banks.Count is 0)
            {
                Banks = Utils.GetAllBankViewModel();
            }

            //Get withdrawal request detail
            if (Transaction.WithdrawalRequestId != null)
            {
                await GetWithdrawalRequestById((int)Transaction.WithdrawalRequestId);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Copies a non-null request into the bound properties; a null result leaves earlier values
        /// in place. The logo match uses exact, case-sensitive name equality, so "Bank A" and "bank
        /// a" do not match and BankLogo becomes null.
        /// </summary>
        private async Task GetWithdrawalRequestById(int id)
        {
            var request = await _carOwnerService.GetWithdrawalRequestById(id);
            if(request != null)
            {
                BankBeneName = request.BankName;
                BankAccNumber = request.AccountNumber;
                if(request.ProccessedAt != null)
                {
                    ProcessedAt = (DateTime)request.ProccessedAt;
                }
                var currentBank = Banks.FirstOrDefault(x => x.Name == request.BankName);
                BankLogo = currentBank?.Logo;
                IsProcessed = request.IsProcessed;
            }
        }

        private async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }
        #endregion
    }
}
