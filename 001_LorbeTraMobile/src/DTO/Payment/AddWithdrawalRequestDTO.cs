/*
 * Amount, username and WithdrawalInfoId for a new withdrawal request.
 */
namespace LorbeTra.Mobile.DTO.Payment
{
    public class AddWithdrawalRequestDTO
    {
        public decimal Amount { get; set; }
        public string Username { get; set; }
        public int WithdrawalInfoId { get; set; }
    }
}
