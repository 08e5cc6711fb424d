/*
 * Tokenize request carrying order_id, customer name, email and phone, plus a hash.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenangPayTokenizeRequestDTO
    {
        public string order_id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string hash { get; set; }
    }
}
