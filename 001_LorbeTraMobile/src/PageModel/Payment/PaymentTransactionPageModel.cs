/*
 * Loads the user's wallet transactions into a bindable list for a history screen. The first time
 * the view appears, GetTransactionsCommand runs GetTransactionsAsync. That method clears the list,
 * fetches transactions from the payment service and maps each one to a TransactionViewModel with a
 * single amount figure. IsRefreshing tracks the load, and SelectTransactionCommand reacts to a
 * selected row by clearing the selection again.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class PaymentTransactionPageModel : BasePageModel
    {
        #region Private Properties
        readonly IPaymentService _paymentService;
		#endregion

        #region Properites

        // Transactions
        ObservableCollection<TransactionViewModel> transactions = new ObservableCollection<TransactionViewModel>();
        public ObservableCollection<TransactionViewModel> Transactions
        {
            get { return transactions; }
            set
            {
                if (object.Equals(Transactions, value))
                    return;
                transactions = value;
                RaisePropertyChanged("Transactions");
            }
        }
        #endregion

		#region Constructor
        /// <summary>
        /// Both commands are created here, so they exist before ViewIsAppearing first executes the
        /// load.
        /// </summary>
        public PaymentTransactionPageModel(IPaymentService paymentService)
        {
            _paymentService = paymentService;

            GetTransactionsCommand = new Command(async () => await GetTransactionsAsync());
            SelectTransactionCommand = new Command(async () => await SelectTransactionAsync());
        }

        /// <summary>
        /// Loads only on the first appearance; later returns to this page keep the list already
        /// shown.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                GetTransactionsCommand.Execute(null);
                IsFirstLoad = false;
            }
        }
		#endregion

        #region Command Properties
        // Get Transactions
        ICommand getTransactionsCommand;
        public ICommand GetTransactionsCommand
        {
            get { return getTransactionsCommand; }
            set
            {
                if (object.Equals(getTransactionsCommand, value))
                    return;
                getTransactionsCommand = value;
                RaisePropertyChanged("GetTransactionsCommand");
            }
        }

        // Select Transaction
        ICommand selectTransactionCommand;
        public ICommand SelectTransactionCommand
        {
            get { return selectTransactionCommand; }
            set
            {
                if (object.Equals(selectTransactionCommand, value))
                    return;
                selectTransactionCommand = value;
                RaisePropertyChanged("SelectTransactionCommand");
            }
        }
        #endregion

		#region Property Declaration

        // Selected Transac
        TransactionViewModel selectedTransaction;
        public TransactionViewModel SelectedTransaction
        {
            get { return selectedTransaction; }
            set
            {
                if (object.Equals(selectedTransaction, value))
                    return;
                selectedTransaction = value;
                RaisePropertyChanged("SelectedTransaction");
            }
        }

        // ListView Refresh state
        bool isRefreshing = false;
        /// <summary>
        /// Hides a same-named base member with new, so bindings on this class use this field and
        /// its change notification.
        /// </summary>
        public new bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value)
                    return;
                isRefreshing = value;
                RaisePropertyChanged("IsRefreshing");
            }
        }

        #endregion

        #region Command Execution

        async Task SelectTransactionAsync()
        {
            // The press guard is checked before the selection. The selection is then cleared while
            // the flag is down, so a selected row is reset to none after each tap.
            if (!IsPressEnabled)
                return;

            if (SelectedTransaction == null)
                return;

            IsPressEnabled = false;

            SelectedTransaction = null;
            IsPressEnabled = true;
        }

        async Task GetTransactionsAsync()
        {
            IsRefreshing = true;
            try
            {
                // Clearing happens before the await and inside the try. If the fetch or mapping
                // throws, the page is left showing an empty list.
                Transactions.Clear();

                var transactionList = await _paymentService.GetUserWalletTransaction();

                var transactions = new System.Collections.Generic.List<TransactionViewModel>();
                foreach (var transaction in transactionList)
                {
                    // Amount takes Debit unless Debit is zero or negative, in which case it takes
                    // Credit. Debit 15 with Credit 0 gives 15, Debit 0 with Credit 20 gives 20,
                    // and Debit 0 with Credit 0 gives 0.
                    var transactionViewModel = new TransactionViewModel
                    {
                        TransactionDateTime = transaction.TransactAt,
                        TransactionType = transaction.UserWalletTransactionType,
                        Amount = transaction.Debit <= 0 ? transaction.Credit : transaction.Debit
                    };

                    transactions.Add(transactionViewModel);
                }
                // Assigning a new collection raises a single Transactions change instead of one
                // per row.
                Transactions = new ObservableCollection<TransactionViewModel>(transactions);
            }
            catch (Exception ex)
            {
                // Failures are only written to the debug output; the user sees nothing beyond the
                // empty list.
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }
		#endregion
    }
}
