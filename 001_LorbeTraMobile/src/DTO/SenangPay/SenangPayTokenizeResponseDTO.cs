/*
 * Tokenize result: status, order_id, a token of the same name as the pre-auth request field, the
 * fields cc_num and cc_type, a message and a hash.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenangPayTokenizeResponseDTO
    {
        public string status { get; set; }
        public string order_id { get; set; }
        public string token { get; set; }
        public string cc_num { get; set; }
        public string cc_type { get; set; }
        public string msg { get; set; }
        public string hash { get; set; }
    }
}
