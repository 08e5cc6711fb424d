/*
 * Pre-authorisation request with a token, amount as a string, detail, order_id and hash.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenangPayPreAuthRequestDTO
    {
        public string token { get; set; }
        public string amount { get; set; }
        public string detail { get; set; }
        public string order_id { get; set; }
        public string hash { get; set; }
    }
}
