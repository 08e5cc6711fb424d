/*
 * Checkout payload with detail, order_id, hash and customer contact fields. Unlike the other
 * requests here, amount is a decimal rather than a string.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenanyPayCheckoutDTO
    {
        public string detail { get; set; }
        public decimal amount { get; set; }
        public string order_id { get; set; }
        public string hash { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
    }
}
