/*
 * Payment gateway settings held as plain strings: username, secret key, merchant code, merchant
 * key and API URL.
 */
namespace LorbeTra.Mobile.DTO.Payment
{
    public class GetPaymentGatewayCredentialDTO
    {
        public string Username { get; set; }
        public string Secretkey { get; set; }
        public string MerchantCode { get; set; }
        public string MerchantKey { get; set; }
        public string API_URL { get; set; }
    }
}
