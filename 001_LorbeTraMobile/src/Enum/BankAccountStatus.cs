/*
 * Bank account review states, where Pending, 0, is the default value.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum BankAccountStatus
    {
        Pending = 0,
        Verified = 1,
        Rejected = 2,
    }
}
