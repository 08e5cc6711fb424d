/*
 * Payment methods, where the default 0 is Unknown and real methods run from 1 to 4.
 */
namespace LorbeTra.Mobile.Enum
{
    public enum PaymentMethod
    {
        Unknown = 0,
        Cash = 1,
        CreditCard = 2,
        OnlineBanking = 3,
        InAppCredit = 4
    }
}
