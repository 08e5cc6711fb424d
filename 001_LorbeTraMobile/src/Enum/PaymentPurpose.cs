/*
 * Payment purposes: 1 is topup and 2 is direct booking; 0 matches none.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum PaymentPurpose
    {
        Topup = 1,
        DirectPayBooking = 2
    }
}
