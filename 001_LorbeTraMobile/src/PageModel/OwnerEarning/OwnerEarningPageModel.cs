/*
 * Drives the owner earnings screen, which shows the wallet balance and the list of transactions.
 * Each time the view appears, and on each run of GetTranscationsCommand, the wallet is reloaded.
 * Amounts are rounded, Transactions is replaced, and EarningState and TransactionState move from
 * Loading to None or Empty. Selecting a transaction pushes EarningDetailsPageModel or
 * WithdrawalDetailPageModel depending on its type. GoCashOutCommand pushes CashOutPageModel with
 * the current WalletCredit. All navigation is guarded by the base IsPressEnabled flag.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerEarning
{
    public class OwnerEarningPageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;

        private ICommand _goCashOutCommand;
        private ICommand _getTranscationsCommand;
        private ICommand _selectTransactionCommand;
        private OwnerTransactionViewModel _selectedTransaction;
        private decimal _walletCredit;
        private bool _isRefreshing;

        public ICommand GoCashOutCommand { get => _goCashOutCommand; set { if (Equals(_goCashOutCommand, value)) { return; } _goCashOutCommand = value; RaisePropertyChanged(); } }
        public ICommand GetTranscationsCommand { get => _getTranscationsCommand; set { if (Equals(_getTranscationsCommand, value)) { return; } _getTranscationsCommand = value; RaisePropertyChanged(); } }
        public ICommand SelectTransactionCommand { get => _selectTransactionCommand; set { if (Equals(_selectTransactionCommand, value)) { return; } _selectTransactionCommand = value; RaisePropertyChanged(); } }


        /// <summary>
        /// The setter swaps the whole collection and raises PropertyChanged for the property, so
        /// bound lists pick up the new instance.
        /// </summary>
        public ObservableCollection<OwnerTransactionViewModel> Transactions { get => transactions; set { if (Equals(Transactions, value)) { return; } transactions = value; RaisePropertyChanged(); } }

        public OwnerTransactionViewModel SelectedTransaction { get => _selectedTransaction; set { if (Equals(_selectedTransaction, value)) { return; } _selectedTransaction = value; RaisePropertyChanged(); } }

        public decimal WalletCredit { get => _walletCredit; set { if (decimal.Equals(_walletCredit, value)) { return; } _walletCredit = value; RaisePropertyChanged(); } }

        public bool IsRefreshing { get => _isRefreshing; set { if (_isRefreshing == value) { return; } _isRefreshing = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Both states start at Loading, so the page shows loading until the first fetch ends.
        /// </summary>
        public State EarningState { get => earningState; set { if (earningState == value) { return; } earningState = value; RaisePropertyChanged(nameof(EarningState)); } }

        public State TransactionState { get => transactionState; set { if (transactionState == value) { return; } transactionState = value; RaisePropertyChanged(nameof(TransactionState)); } }

        /// <summary>
        /// Initialised so that Transactions.Clear in the first GetTransactionsAsync call has a
        /// collection to act on.
        /// </summary>
        private ObservableCollection<OwnerTransactionViewModel> transactions = new ObservableCollection<OwnerTransactionViewModel>();

        private State earningState = State.Loading;
        private State transactionState = State.Loading;


        public OwnerEarningPageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;

            GoCashOutCommand = new Command(async () => await GoCashOutAsync());
            GetTranscationsCommand = new Command(async () => await GetTransactionsAsync());
            SelectTransactionCommand = new Command(async () => await SelectTransactionAsync());
        }

        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
     
            await GetTransactionsAsync();
        }
         
        /// <summary>
        /// Runs on every appearance and refresh, showing the loading state, then setting the
        /// balance first and the list second.
        /// </summary>
        private async Task GetTransactionsAsync()
        {
            IsRefreshing = true;

            TransactionState = State.Loading;
            EarningState = State.Loading;
            // Empties the collection already bound so old rows disappear while loading, before it
            // is replaced with a new instance.
            Transactions.Clear();

            // Rows are built here and assigned once, so the view gets one replacement instead of a
            // change event per added item.
            ObservableCollection<OwnerTransactionViewModel> trans = new ObservableCollection<OwnerTransactionViewModel>();

            try
            {
                var res = await _carOwnerService.GetCarOwnerwalletTransactions();

                // The balance and EarningState are set before mapping, so the earnings area can
                // show even if mapping the transactions then throws.
                WalletCredit = Utils.RoundingPriceAmount(res.AvailableBalance);

                EarningState = State.None;

                // A null WalletTransactions makes the foreach throw, which leads to the catch
                // block and the Empty list state.
                foreach (var item in res.WalletTransactions)
                {
                    trans.Add(new OwnerTransactionViewModel()
                    {
                        Id = item.Id,
                        WithdrawalRequestId = item.WithdrawalRequestId,
                        CarOwnerWalletTransactionType = item.CarOwnerWalletTransactionType,
                        Credit = Utils.RoundingPriceAmount(item.Credit),
                        Debit = Utils.RoundingPriceAmount(item.Debit),
                        TransactionDateTime = item.TransactAt,
                        Status = item.TransactionStatus,

                    });
                }

                Transactions = new ObservableCollection<OwnerTransactionViewModel>(trans);

                // Zero mapped rows give Empty, and one or more give None, which shows the list.
                if(Transactions !=null&&Transactions.Count>0)
                {
                    TransactionState = State.None;
                }
                else
                {
                    TransactionState = State.Empty;
                }
            }
            catch (System.Exception)
            {
                // A failed request leaves the balance as it was and shows the empty list state.
                EarningState = State.None;
                TransactionState = State.Empty;
            }
            finally
            {
                // IsRefreshing is cleared whether the request succeeds or fails.
                IsRefreshing = false;
            }
        }
        /// <summary>
        /// Returns before touching the guard when a press is in progress or nothing is selected.
        /// </summary>
        private async Task SelectTransactionAsync()
        {
            if(!IsPressEnabled)
            { return; }

            if(SelectedTransaction ==null)
            {
                return;
            }

            IsPressEnabled = false;

            // Earning and Penalty share the details page and Withdrawal has its own; any other
            // type navigates nowhere but still resets the selection below.
            if (SelectedTransaction.CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Earning ||SelectedTransaction.CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Penalty)
            {
                await CoreMethods.PushPageModel<OwnerEarning.EarningDetailsPageModel>(SelectedTransaction);
            }
            else if (SelectedTransaction.CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Withdrawal)
            {
                await CoreMethods.PushPageModel<OwnerEarning.WithdrawalDetailPageModel>(SelectedTransaction);
            }

            IsPressEnabled = true;

            // Clearing the selection means choosing the same row again is a real change to
            // SelectedTransaction rather than an equal value the setter ignores.
            SelectedTransaction = null;
        }

        private async Task GoCashOutAsync()
        {
            if (!IsPressEnabled)
            { return; }

            IsPressEnabled = false;

            // Passes the balance as a decimal, which CashOutPageModel.Init reads as its starting
            // WalletCredit.
            await CoreMethods.PushPageModel<OwnerEarning.CashOutPageModel>(WalletCredit);
            IsPressEnabled = true;
        }

    }
}
