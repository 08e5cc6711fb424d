/*
 * The default 0 is Pending, Rejected is 1 and Successful is 2.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum TransactionStatus
    {
        Pending = 0,
        Rejected = 1,
        Successful = 2
    }
}
