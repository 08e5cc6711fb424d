/*
 * Checkout result fields, all strings: status_id, order_id, message, transaction_id and hash.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenanyPayCheckoutResponseDTO
    {
        public string status_id { get; set; }
        public string order_id { get; set; }
        public string msg { get; set; }
        public string transaction_id { get; set; }
        public string hash { get; set; }
    }
}
