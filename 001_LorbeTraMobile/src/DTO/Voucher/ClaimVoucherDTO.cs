/*
 * Pairs a user with the voucher id to claim.
 */
namespace LorbeTra.Mobile.DTO.Voucher
{
    public class ClaimVoucherDTO
    {
        public string Username { get; set; }
        public int VoucherId { get; set; }
    }
}
