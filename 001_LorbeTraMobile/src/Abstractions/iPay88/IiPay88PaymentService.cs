/*
 * Declares synchronous iPay88 calls with no results: a payment request with merchant credentials,
 * purpose and payment id, a requery by reference and amount, and an iOS web view pop.
 */
namespace LorbeTra.Mobile.Abstractions.iPay88
{
    using LorbeTra.Mobile.DTO.Payment;
    using LorbeTra.Mobile.Enum;
    using LorbeTra.Mobile.Enum.ipay88;

    public interface IiPay88PaymentService
    {
        void SendPaymentRequest(string merchantCode, string merchantKey, AppPaymentDTO dto, PaymentPurpose purpose, iPay88PaymentIdEnum paymentIdEnum);

        void Requery(string merchantCode, string refId, decimal amount);

        void PopiOSWebView();
    }
}
