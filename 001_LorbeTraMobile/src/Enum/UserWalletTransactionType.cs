/*
 * User wallet transaction kinds numbered 1 to 8; the default 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum UserWalletTransactionType
    {
        Topup = 1,
        WalletPay = 2,
        Refund = 3,
        AdditionalCharges = 4,
        BookingDeposit = 5,
        RefundDeposit = 6,
        AdminDeduct = 7,
        AdminTopup=8
    }
}
