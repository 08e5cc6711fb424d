/*
 * Payer name and email, the decimal amount, a reference id and a product description for one
 * payment.
 */
namespace LorbeTra.Mobile.DTO.Payment
{
    public class AppPaymentDTO
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public decimal Amount { get; set; }
        public int RefId { get; set; }
        public string ProductDesc { get; set; }
    }
}
