/*
 * Pre-authorisation result: status, order_id, a preauth_id of the same name as the capture request
 * field, amount, message and hash, all strings.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenangPayPreAuthResponseDTO
    {
        public string status { get; set; }
        public string order_id { get; set; }
        public string preauth_id { get; set; }
        public string amount_preauth { get; set; }
        public string msg { get; set; }
        public string hash { get; set; }
    }
}
