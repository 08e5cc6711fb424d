/*
 * Holds a user's available credit as a decimal amount.
 */
namespace LorbeTra.Mobile.DTO.User
{
    public class UserCreditBalanceDTO
    {
        public decimal AvailableCredit { get; set; }
    }
}
