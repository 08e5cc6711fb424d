/*
 * Looks up a voucher by its code on behalf of a user.
 */
namespace LorbeTra.Mobile.DTO.Voucher
{
    public class SearchVoucherDTO
    {
        public string Username { get; set; }
        public string Code { get; set; }
    }
}
