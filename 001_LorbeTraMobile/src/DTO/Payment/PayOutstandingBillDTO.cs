/*
 * Amount, payment method and username for settling an outstanding bill.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Payment
{
    public class PayOutstandingBillDTO
    {
        public decimal Amount { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public string Username { get; set; }
    }
}
