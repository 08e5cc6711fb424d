/*
 * Payment callback outcomes 1 to 4, including a requery action.
 */
namespace LorbeTra.Mobile.Enum.ipay88
{
    public enum IPay88PaymentCallbackAction
    {
        Success=1,
        Failed =2,
        Cancelled=3,
        Requery=4
    }
}
