/*
 * Capture result fields, all kept as strings including amount_paid, so any numeric parsing is left
 * to the code that reads them.
 */
namespace LorbeTra.Mobile.DTO.SenangPay
{
    public class SenangPayCaptureResponseDTO
    {
        public string status { get; set; }
        public string transaction_id { get; set; }
        public string amount_paid { get; set; }
        public string msg { get; set; }
        public string order_id { get; set; }
        public string hash { get; set; }
    }
}
