/*
 * Drives the payments screen: a list of outstanding payments with their count and total, the
 * wallet credit balance, and navigation to the details, payment, top-up and transaction history
 * pages. Every appearance of the view reloads both the outstanding list and the credit balance.
 * ReverseInit reloads them again when a page popped back returns true. The list load replaces the
 * Payments collection, then derives OutstandingCount, TotalOutstandingPayment and PaymentState
 * from it. WalletState and PaymentState start at Loading, so the view can tell data not yet
 * fetched apart from an empty result. The navigation methods share the base IsPressEnabled flag to
 * drop repeated taps.
 */
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.ViewModel.Payment;
using System.Linq;
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.Utilities;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class PaymentMethodsPageModel : BasePageModel
    {
        #region Private Properties
        /// <summary>
        /// These services are injected through the constructor. The user service supplies the
        /// credit balance and the payment service supplies the outstanding payments.
        /// </summary>
        readonly IUserService _userService;
        readonly IPaymentService _paymentService;
		#endregion

		#region Binding Properties

        // Outstanding Payments
        ObservableCollection<OutstandingPaymentViewModel> payments = new ObservableCollection<OutstandingPaymentViewModel>();

		#endregion

		#region Constructor
        /// <summary>
        /// Each command wraps one private async method below. The lambdas are async void actions,
        /// so Execute returns as soon as the method reaches its first pending await.
        /// </summary>
        public PaymentMethodsPageModel(IUserService userService, IPaymentService paymentService)
        {
            _userService = userService;
            _paymentService = paymentService;

            GoRecentTransactionsCommand = new Command(async () =>
            {
                await GoRecentTransactionsAsync();
            });

            GoTopupCommand = new Command(async () =>
            {
                await GoTopupAsync();
            });

            GetOutstandingPaymentsCommand = new Command(async () =>
            {
                await GetOutstandingPaymentsAsync();
            });

            SelectPaymentCommand = new Command(async () =>
            {
                await SelectPaymentAsync();
            });

            MakePaymentCommand = new Command(async () =>
            {
                await MakePaymentAsync();
            });
        }

        /// <summary>
        /// Runs on every appearance, not only the first, so data refreshes after returning from any
        /// pushed page. Execute starts the outstanding payments load without waiting, then the
        /// credit balance is awaited, so the two requests overlap.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // IsFirstLoad is only cleared here; loading on this page does not depend on it.
            if (IsFirstLoad)
                IsFirstLoad = false;

            GetOutstandingPaymentsCommand.Execute(null);
            await GetUserCreditBalanceAsync();
        }
		#endregion

		#region Command properties

        // Go Recent Transactions
        ICommand goRecentTransactionsCommand;
        public ICommand GoRecentTransactionsCommand
        {
            get { return goRecentTransactionsCommand; }
            set
            {
                if (object.Equals(goRecentTransactionsCommand, value))
                    return;
                goRecentTransactionsCommand = value;
                RaisePropertyChanged(nameof(GoRecentTransactionsCommand));
            }
        }

        // Go Topup
        ICommand goTopupCommand;
        public ICommand GoTopupCommand
        {
            get { return goTopupCommand; }
            set
            {
                if (object.Equals(goTopupCommand, value))
                    return;
                goTopupCommand = value;
                RaisePropertyChanged(nameof(GoTopupCommand));
            }
        }

        // Get Outstanding Payments Commmand
        ICommand getOutstandingPaymentsCommand;
        public ICommand GetOutstandingPaymentsCommand
        {
            get { return getOutstandingPaymentsCommand; }
            set
            {
                if (object.Equals(getOutstandingPaymentsCommand, value))
                    return;
                getOutstandingPaymentsCommand = value;
                RaisePropertyChanged(nameof(GetOutstandingPaymentsCommand));
            }
        }

        // Select Payment Command
        ICommand selectPaymentCommand;
        public ICommand SelectPaymentCommand
        {
            get { return selectPaymentCommand; }
            set
            {
                if (object.Equals(selectPaymentCommand, value))
                    return;
                selectPaymentCommand = value;
                RaisePropertyChanged(nameof(SelectPaymentCommand));
            }
        }

        // Make Payment Command
        ICommand makePaymentCommand;
        public ICommand MakePaymentCommand
        {
            get { return makePaymentCommand; }
            set
            {
                if (object.Equals(makePaymentCommand, value))
                    return;
                makePaymentCommand = value;
                RaisePropertyChanged(nameof(MakePaymentCommand));
            }
        }
        #endregion

        #region Property Declaration
		// Outstanding Payments
        public ObservableCollection<OutstandingPaymentViewModel> Payments
        {
            get { return payments; }
            set
            {
                // Compares against the current collection instance, so assigning a different
                // collection instance always notifies, even when it holds the same items.
                if (object.Equals(Payments, value))
                    return;
                payments = value;
                RaisePropertyChanged(nameof(Payments));

            }
        }
        // Selected Item
        OutstandingPaymentViewModel selectecPayment;
        /// <summary>
        /// Bound to the list's selected item. SelectPaymentAsync reads it and sets it back to null
        /// after navigating.
        /// </summary>
        public OutstandingPaymentViewModel SelecedPayment
        {
            get { return selectecPayment; }
            set
            {
                if (object.Equals(selectecPayment, value))
                    return;
                selectecPayment = value;
                RaisePropertyChanged(nameof(SelecedPayment));
            }
        }

        // User wallet credit
        decimal walletCredit;
        public decimal WalletCredit
        {
            get { return walletCredit; }
            set
            {
                if (decimal.Equals(walletCredit, value))
                    return;
                walletCredit = value;
                RaisePropertyChanged(nameof(WalletCredit));
            }
        }

        // Total Outstanding Payment
        decimal totalOutstandingPayment;
        public decimal TotalOutstandingPayment
        {
            get { return totalOutstandingPayment; }
            set
            {
                if (decimal.Equals(totalOutstandingPayment, value))
                    return;
                totalOutstandingPayment = value;
                RaisePropertyChanged(nameof(TotalOutstandingPayment));
            }
        }

        // ListView Refresh state
        bool isRefreshing = false;
        /// <summary>
        /// The new modifier hides a same-named base member, so code typed as this class reads and
        /// writes this field instead.
        /// </summary>
        public new bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value)
                    return;
                isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        // Outstanding Count
        int outstandingCount;
        public int OutstandingCount
        {
            get { return outstandingCount; }
            set
            {
                if (outstandingCount == value)
                    return;
                outstandingCount = value;
                RaisePropertyChanged(nameof(OutstandingCount));
            }
        }

        // Outstanding list state
        State paymentState = State.Loading;
        /// <summary>
        /// Starts at Loading. GetOutstandingPaymentsAsync moves it to Empty when there are no rows
        /// or any exception occurs, and to None when rows exist.
        /// </summary>
        public State PaymentState
        {
            get { return paymentState; }
            set
            {
                if (paymentState == value)
                    return;
                paymentState = value;
                RaisePropertyChanged(nameof(PaymentState));
            }
        }
        /// <summary>
        /// Starts at Loading and becomes None only after a credit balance has been fetched and
        /// stored.
        /// </summary>
        State walletState = State.Loading;
        public State WalletState
        {
            get { return walletState; }
            set
            {
                if (walletState == value)
                    return;
                walletState = value;
                RaisePropertyChanged(nameof(WalletState));
            }
        }
        #endregion

        #region Command Execution Method

        async Task SelectPaymentAsync()
        {
            // A null selection is ignored, so nothing is pushed before an item is chosen.
            if (SelecedPayment == null)
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // The chosen payment becomes init data for the details page, whose Init stores it as
            // its SelectedPayment. The selection is reset afterwards so the property starts empty
            // for the next choice.
            await CoreMethods.PushPageModel<OutstandingPaymentDetailsPageModel>(SelecedPayment);

            IsPressEnabled = true;
            SelecedPayment = null;

        }

        async Task MakePaymentAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            // Hands the current total, a decimal, as init data to the pay page. If the list has
            // not finished loading, this is the last computed total, which is zero on a fresh
            // instance.
            await CoreMethods.PushPageModel<PayOutstandingPageModel>(TotalOutstandingPayment);

            IsPressEnabled = true;
        }

        async Task GetOutstandingPaymentsAsync()
        {
            IsRefreshing = true;
            // Empties the visible list before the request so stale rows do not show while the
            // state is Loading.
            Payments.Clear();

            PaymentState = State.Loading;
            try
            {
                var outstandingPayments = await _paymentService.GetOutstandingList();

                // Rows are built in a plain list and wrapped once in a new ObservableCollection.
                // The view then gets a single Payments change instead of one notification per row.
                var payments = new System.Collections.Generic.List<OutstandingPaymentViewModel>();
                foreach (var payment in outstandingPayments)
                {
                    // Amounts pass through Utils.RoundingPriceAmount before display and before
                    // summing. Missing remarks and addresses become a dash, and an empty owner
                    // photo URL falls back to a fixed image name.
                    var paymentViewModel = new OutstandingPaymentViewModel
                    {
                        Amount = Utils.RoundingPriceAmount(payment.Amount),
                        Desc = payment.Description,
                        CreatedAt = payment.CreatedAt,
                        CarRentalRequestId = payment.CarRentalRequestId,
                        PhotoUrl = payment.PhotoUrl,
                        CarPhotoUrl = payment.CarPhotoUrl,
                        CarDisplayName = payment.CarDisplayName,
                        CarPlateNumber= payment.CarPlateNumber,
                        RentalStartTime = payment.RentalStartTime,
                        RentalEndTime = payment.RentalEndTime,
                        CarOwnerName = payment.CarOwnerName,
                        CarOwnerPhotoUrl = string.IsNullOrEmpty(payment.CarOwnerPhotoUrl) ? "ic_round_profile" : payment.CarOwnerPhotoUrl,
                        ReturnMethod = payment.ReturnMethod,
                        PickupMethod = payment.PickupMethod,
                        CollectRemarks = payment.CollectRemarks ?? "-",
                        ReturnRemarks = payment.ReturnRemarks ?? "-",
                        HostCollectRemarks = payment.HostCollectRemarks ?? "-",
                        HostReturnRemarks = payment.HostReturnRemarks ?? "-",
                        CarDeliveryAddress = payment.CarDeliveryAddress?.FullAddress ?? "-",
                        CarReturnAddress = payment.CarReturnAddress?.FullAddress ?? "-",
                    };
                    payments.Add(paymentViewModel);
                }

                Payments = new ObservableCollection<OutstandingPaymentViewModel>(payments);

                // Both figures come from the rounded view model amounts. For example, if rounding
                // yields 12.50 and 7.25, the count is 2 and the total is 19.75.
                OutstandingCount = Payments.Count();
                TotalOutstandingPayment = Payments.Sum(x => x.Amount);

                if (Payments == null || Payments.Count == 0)
                    PaymentState = State.Empty;
                else
                    PaymentState = State.None;
            }
            catch (Exception)
            {
                // Any failure from the service or the mapping shows the empty state. Payments
                // stays as the cleared collection, and the count and total keep their earlier
                // values.
                PaymentState = State.Empty;
            }
            finally
            {
                // Runs on success and failure alike, so the refresh indicator always stops.
                IsRefreshing = false;
            }
        }

        async Task GetUserCreditBalanceAsync()
        {
            // The balance is rounded the same way as payment amounts, and WalletState leaves
            // Loading only after the value is stored.
            var creditBalance = await _userService.GetUserCreditBalance();
            WalletCredit = Utils.RoundingPriceAmount(creditBalance);
            WalletState = State.None;
        }

        async Task GoTopupAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TopupPageModel>();
            IsPressEnabled = true;
        }

        async Task GoRecentTransactionsAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<PaymentTransactionPageModel>();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Receives data from a page popped back to this one. Only a boolean true triggers a
        /// reload, which runs the balance and list fetches concurrently and awaits both.
        /// </summary>
        public async override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData); 

            if (returnedData is bool returned)
            {
                if (returned)
                {
                    await Task.WhenAll(GetUserCreditBalanceAsync(), GetOutstandingPaymentsAsync());
                }
            }
        }

		#endregion
    }
}
