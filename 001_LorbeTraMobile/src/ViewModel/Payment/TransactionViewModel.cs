/*
 * Formats one user wallet transaction. Each time they are read, TransactionType picks the label,
 * the sign and the colour. The amount is stored unsigned, and the sign is added only in
 * DisplayAmount.
 */
using System;
using PropertyChanged;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class TransactionViewModel
    {
        public UserWalletTransactionType TransactionType { get; set; }

        /// <summary>
        /// RefundDeposit is shown as "Deposit Top-up". Any type not matched, including later enum
        /// values, reads "Other".
        /// </summary>
        public string DisplayTransactionType
        {
            get
            {
                if (TransactionType == UserWalletTransactionType.WalletPay)
                {
                    return "Wallet Pay";
                }
                if (TransactionType == UserWalletTransactionType.Topup)
                {
                    return "Topup";
                }
                if (TransactionType == UserWalletTransactionType.Refund)
                {
                    return "Refund";
                }
                if (TransactionType == UserWalletTransactionType.AdditionalCharges)
                {
                    return "Additional charges";
                }
                if (TransactionType == UserWalletTransactionType.BookingDeposit)
                {
                    return "Deposit";
                }

                if (TransactionType == UserWalletTransactionType.RefundDeposit)
                {
                    return "Deposit Top-up";
                }

                if (TransactionType == UserWalletTransactionType.AdminDeduct)
                {
                    return "Admin Deduct";
                }
                
                if (TransactionType == UserWalletTransactionType.AdminTopup)
                {
                    return "Admin Top-up";
                }
                
                return "Other";
            }
        }

        /// <summary>
        /// The direction comes from TransactionType alone, not from the sign of this value.
        /// </summary>
        public decimal Amount { get; set; }

        public DateTime TransactionDateTime { get; set; }

        /// <summary>
        /// Topup, Refund, RefundDeposit and AdminTopup get "+", and every other type gets "-". For
        /// example, a Topup of 20 reads "+ RM " followed by whatever Utils.RoundingPriceAmount
        /// returns for 20.
        /// </summary>
        public string DisplayAmount
        {
            get
            {
                string symbol = (TransactionType == UserWalletTransactionType.Topup ||
                               TransactionType == UserWalletTransactionType.Refund || 
                               TransactionType == UserWalletTransactionType.RefundDeposit ||
                                 TransactionType == UserWalletTransactionType.AdminTopup) ? "+" : "-";

                return $"{symbol} RM {Utils.RoundingPriceAmount(Amount)}";
            }
        }

        /// <summary>
        /// Uses the same four incoming types as DisplayAmount, so both lists must be changed
        /// together to keep each sign matched with its colour.
        /// </summary>
        public Color Color
        {
            get
            {
                if (TransactionType == UserWalletTransactionType.Topup ||
                    TransactionType == UserWalletTransactionType.Refund || 
                    TransactionType == UserWalletTransactionType.RefundDeposit ||
                    TransactionType == UserWalletTransactionType.AdminTopup)
                {
                    return Utils.GetSuccessfulTextColor();
                }
                return Utils.GetErrorTextColor();
            }
        }
    }
}
