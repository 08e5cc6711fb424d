/*
 * Builds the payment-gateway URLs that the app opens for a checkout and for card tokenization.
 * Each public method first fetches the gateway credentials from the payment service and returns an
 * empty string when none are available. Otherwise it signs the request with a lowercase hex
 * HMAC-SHA256 keyed by the merchant key, and it appends that signature to a query string built
 * from the credential's API URL and merchant code. For checkout, the amount goes through the same
 * two-decimal formatting for both the signature and the query string, so the two always carry the
 * same text.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.Abstractions.SenangPay;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.DTO.SenangPay;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Services
{
    public class SenangPayService : ISenangPayService
    {
        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;
        private readonly IPaymentService _paymentService;

        public SenangPayService(IPaymentService paymentService, IConnectivityCheckService connectivityCheckService, IHttpClientFactory httpClientFactory, ISecurityTokenDataStore securityTokenDataStore)
        {
            _paymentService = paymentService;
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }


        /// <summary>
        /// Returns the checkout URL, or an empty string when no credentials exist. Detail, order
        /// id, name, email and phone are URL-escaped here, with null values sent as empty.
        /// </summary>
        public async Task<string> BuildCheckoutURL(SenanyPayCheckoutDTO dto)
        {
            GetPaymentGatewayCredentialDTO credential = await _paymentService.GetPaymentGatewayCredential();

            if(credential == null)
            {
                return string.Empty;
            }

            // The signature covers the merchant key, detail, amount and order id in that order. C#
            // concatenation turns a null detail or order id into nothing, so a null field is
            // signed the same as an empty one.
            string hash = GenerateHash(dto,credential.MerchantKey);

            // Formatted again here so the query string carries the same "0.00" text that went into
            // the hash.
            string amount = BeautifyAmount(dto.amount);

            return $"{credential.API_URL}/payment/{credential.MerchantCode}?detail={Uri.EscapeDataString(dto.detail ?? string.Empty)}&amount={amount}&order_id={Uri.EscapeDataString(dto.order_id ?? string.Empty)}&name={Uri.EscapeDataString(dto.name ?? string.Empty)}&hash={hash}&email={Uri.EscapeDataString(dto.email ?? string.Empty)}&phone={Uri.EscapeDataString(dto.phone ?? string.Empty)}";
        }

        public async Task<string> Get3DTokenWebUrl(string name, string email, string phone)
        {
            GetPaymentGatewayCredentialDTO credential = await _paymentService.GetPaymentGatewayCredential();

            if (credential == null)
            {
                return string.Empty;
            }

            SenangPayTokenizeRequestDTO dto = new SenangPayTokenizeRequestDTO();
            // A new GUID is made on every call, so each tokenization link has its own order id.
            // Its hex digits and hyphens need no escaping.
            dto.order_id = Guid.NewGuid().ToString();
            dto.name = name;
            dto.email = email;
            dto.phone = phone;
            // For tokenization the signed text is only the merchant code followed by the generated
            // order id.
            dto.hash = CreateHMACHEX(credential.MerchantCode + dto.order_id, credential.MerchantKey);

            return $"{credential.API_URL}/tokenization/{credential.MerchantCode}?order_id={dto.order_id}&name={Uri.EscapeDataString(dto.name ?? string.Empty)}&email={Uri.EscapeDataString(dto.email ?? string.Empty)}&phone={Uri.EscapeDataString(dto.phone ?? string.Empty)}&hash={dto.hash}";
        }

        private string GenerateHash(SenanyPayCheckoutDTO dto, string secretKey)
        {
            string amount = BeautifyAmount(dto.amount);
            return CreateHMACHEX(secretKey + dto.detail + amount + dto.order_id,secretKey);
        }

        static string CreateMD5(string input)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Keys HMAC-SHA256 with the ASCII bytes of the secret and hashes the ASCII bytes of the
        /// input. Encoding.ASCII replaces any non-ASCII character with '?'. Each of the 32 digest
        /// bytes becomes two lowercase hex digits, which gives a 64-character string.
        /// </summary>
        static string CreateHMACHEX(string input, string secretKey)
        {
            HMACSHA256 hmac = new HMACSHA256(Encoding.ASCII.GetBytes(secretKey));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.ASCII.GetBytes(input));

            return hmac.ComputeHash(stream).Aggregate("",
            (s, e) => s + String.Format("{0:x2}", e), s => s);
        }

        /// <summary>
        /// Always gives two decimals: 12.5 becomes "12.50" and 7 becomes "7.00".
        /// </summary>
        private string BeautifyAmount(decimal amount)
        {
            return amount.ToString("0.00");
        }
    }
}
