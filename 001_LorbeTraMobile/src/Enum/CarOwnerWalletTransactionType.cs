/*
 * Owner wallet transaction kinds numbered 1 to 7; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum CarOwnerWalletTransactionType
    {
        Earning=1,
        Withdrawal = 2,
        Penalty = 3,
        DebitAdjustment = 4,
        CreditAdjustment = 5,
        Refund = 6,
        AdditionalCharges = 7
    }
}
