/*
 * Presents one car owner wallet entry. The raw fields are filled from data, and every other
 * property works out display text, an icon or a colour from the transaction type, Status, Debit
 * and Credit each time it is read. A positive Debit means money coming in: DisplayAmount and
 * AmountColor both test Debit > 0 to pick the sign and the colour. Status alone decides whether
 * the badge is shown and which colours it uses.
 */
using System;
using PropertyChanged;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class OwnerTransactionViewModel
    {
        public int Id { get; set; }

        public int? WithdrawalRequestId { get; set; }

        public CarOwnerWalletTransactionType CarOwnerWalletTransactionType { get; set; }

        public DateTime TransactionDateTime { get; set; }
        
        public decimal Debit { get; set; }
        
        public decimal Credit { get; set; }

        public TransactionStatus Status { get; set; }

        /// <summary>
        /// Pending and Rejected entries stay black whatever the amount. For any other status, Debit
        /// 50 gives the fixed green, while Debit 0 falls to the error colour even when Credit is
        /// also 0.
        /// </summary>
        public Color AmountColor
        {
            get
            {
                if (Status == TransactionStatus.Pending ||
                    Status == TransactionStatus.Rejected)
                {
                    return Color.Black;
                }

                return Debit > 0 ? Color.FromHex("#19EC85") : Utils.GetErrorTextColor();
            }
        }
        
        /// <summary>
        /// Only Pending gets the owner background colour. Rejected, Successful and any other status
        /// all take the successful colour.
        /// </summary>
        public Color StatusBackgroundColor
        { 
            get
            {
                if (Status == TransactionStatus.Pending)
                {
                    return Utils.GetOwnerPrimaryBackgroundColor();
                }
                
                return Utils.GetSuccessfulTextColor();
            }
        }
        
        /// <summary>
        /// Follows the same Pending-only split as StatusBackgroundColor, so the two must be kept in
        /// step.
        /// </summary>
        public Color StatusTextColor
        { 
            get
            {
                if (Status == TransactionStatus.Pending)
                {
                    return Utils.GetPrimaryTextColor();
                }
                
                return Utils.GetPrimaryBackgroundColor();
            }
        }
        
        /// <summary>
        /// Shows Debit when it is positive and otherwise Credit, using the decimal's default
        /// formatting with no rounding. For example, Debit 12.50 gives "+ RM 12.50", and Debit 0
        /// with Credit 30 gives "- RM 30".
        /// </summary>
        public string DisplayAmount
        {
            get
            {
                if (Debit > 0)
                {
                    return $"+ RM {Debit}";
                }
                
                return $"- RM {Credit}";
            }
        }

        /// <summary>
        /// Hides the status badge only for Successful entries; Pending, Rejected and any other
        /// status show it.
        /// </summary>
        public bool StatusShow
        {
            get
            {
                if (Status == TransactionStatus.Successful)
                {
                    return false;
                }
                
                return true;
            }
        }
        
        /// <summary>
        /// A type not listed here gives an empty string rather than a label.
        /// </summary>
        public string DisplayCarOwnerWalletTransactionType
        {
            get
            {
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Earning)
                {
                    return "Earning";
                }
                
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Withdrawal)
                {
                    return "Withdrawal";
                }
                
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Penalty)
                {
                    return "Penalty";
                }
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.DebitAdjustment)
                {
                    return "Debit Adjustment";
                }
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.CreditAdjustment)
                {
                    return "Credit Adjustment";
                }
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Refund)
                {
                    return "Refund";
                }
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.AdditionalCharges)
                {
                    return "Additional Charges";
                }

                return "";
            }
        }

        /// <summary>
        /// Groups types by direction into an incoming or an outgoing icon. AdditionalCharges and
        /// any unlisted type return null, even though AdditionalCharges has a label above.
        /// </summary>
        public string TransactionIcon
        {
            get
            {
                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Earning ||
                    CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.CreditAdjustment ||
                    CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Refund)
                {
                    return "ic_trans_earning.png";
                }

                if (CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Withdrawal ||
                    CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.DebitAdjustment ||
                    CarOwnerWalletTransactionType == CarOwnerWalletTransactionType.Penalty)
                {
                    return "ic_trans_cash_out.png";
                }

                return null;
            }

        }
    }
}
