/*
 * Calls the backend's payment endpoints for the signed-in user: gateway credentials, wallet
 * transactions, wallet top-up, the outstanding bill list and paying a bill. Every method follows
 * the same sequence: check that the HTTPS remote is reachable, read the stored username, put it
 * into a request DTO, POST that DTO as UTF-8 JSON through a bearer-token client from the factory,
 * and deserialize the body when the status is a success. If the remote is unreachable the method
 * shows a network error. If no username is stored it logs the user out. On a non-success status it
 * shows the response body as an API error. In all three cases it returns a neutral value (null, an
 * empty list or 0) instead of throwing, so callers must check for that value.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Services
{
    public class PaymentService : IPaymentService
    {
        /// <summary>
        /// These injected dependencies are shared by every method and are never reassigned after
        /// construction.
        /// </summary>
        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        public PaymentService(IConnectivityCheckService connectivityCheckService,
            IHttpClientFactory httpClientFactory,
            ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        public async Task<GetPaymentGatewayCredentialDTO> GetPaymentGatewayCredential()
        {
            // Reachability is tested before the username is read, so an offline device gets a
            // network error even when it also has no stored user.
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            var username = await _securityTokenDataStore.GetUsername();
            // A null or empty username means there is no session, so Utils.Logout runs and no
            // request is sent without an identity.
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            GetPaymentGatewayCredentialDTO dto = new GetPaymentGatewayCredentialDTO();
            dto.Username = username;
            dto.Secretkey = "YOUR_SECRET_KEY";

            // The request path below is relative, so it only resolves if the client returned by
            // the factory carries a base address.
            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            // The body is read before the status check so that the same text can either be
            // deserialized or passed to Utils.ShowAPIError.
            var response = await httpClient.PostAsync("api/v1/payment/GetPaymentGatewayCredential", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The returned object is a new instance built from the response, not the dto that
                // was sent.
                return JsonConvert.DeserializeObject<GetPaymentGatewayCredentialDTO>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return null;
            }
        }

        /// <summary>
        /// Failures return an empty list rather than null, so a caller can iterate the result
        /// without a null check.
        /// </summary>
        public async Task<List<UserWalletTransactionDTO>> GetUserWalletTransaction()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<UserWalletTransactionDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new List<UserWalletTransactionDTO>();
            }

            UserDto dto = new UserDto();
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/payment/GetUserWalletTransaction", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // On success the server's JSON array becomes the list, and its timestamps are then
                // adjusted in place.
                var transactionList = JsonConvert.DeserializeObject<List<UserWalletTransactionDTO>>(content);
                foreach (var transaction in transactionList)
                {
                    // The timestamp is treated as UTC whatever Kind the deserializer gave it, then
                    // converted to device-local time. For example, 08:00 becomes 16:00 on a device
                    // at UTC+8. SpecifyKind only changes the tag and never shifts the clock value.
                    transaction.TransactAt = DateTime.SpecifyKind(transaction.TransactAt, DateTimeKind.Utc).ToLocalTime();
                }
                return transactionList;
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<UserWalletTransactionDTO>();
            }
        }

        /// <summary>
        /// Returns the server's integer on success, or 0 for every handled failure, so a caller
        /// that sees 0 cannot tell which case occurred.
        /// </summary>
        public async Task<int> TopupWallet(decimal amount)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return 0;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return 0;
            }

            TopupWalletDTO dto = new TopupWalletDTO();
            dto.Username = username;
            dto.TopupAmount = amount;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/payment/TopupWallet", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The body must be readable as a bare JSON integer such as 42. Any other body
                // makes DeserializeObject throw instead of returning 0.
                return JsonConvert.DeserializeObject<int>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return 0;
            }
        }

        /// <summary>
        /// The result is the same as in GetUserWalletTransaction: an empty list on failure, or the
        /// server's list with its times shifted to local.
        /// </summary>
        public async Task<List<OutstandingPaymentDTO>> GetOutstandingList()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<OutstandingPaymentDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new List<OutstandingPaymentDTO>();
            }

            UserDto dto = new UserDto();
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/payment/GetOutstandingList", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var outstandingList = JsonConvert.DeserializeObject<List<OutstandingPaymentDTO>>(content);
                foreach (var outstanding in outstandingList)
                {
                    // All three times get the same UTC-to-local conversion, so every time in the
                    // returned items is in the device's zone.
                    outstanding.CreatedAt = DateTime.SpecifyKind(outstanding.CreatedAt, DateTimeKind.Utc).ToLocalTime();
                    outstanding.RentalStartTime = DateTime.SpecifyKind(outstanding.RentalStartTime, DateTimeKind.Utc).ToLocalTime();
                    outstanding.RentalEndTime = DateTime.SpecifyKind(outstanding.RentalEndTime, DateTimeKind.Utc).ToLocalTime();
                }
                return outstandingList;
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<OutstandingPaymentDTO>();
            }
        }

        /// <summary>
        /// The caller's dto is changed in place: its Username is overwritten with the stored one
        /// before it is sent, and the change remains on the caller's object.
        /// </summary>
        public async Task<int> PayOutstandingBill(PayOutstandingBillDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return 0;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return 0;
            }

            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/payment/PayOutstandingBill", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // As in TopupWallet, a returned 0 may be the server's value or a handled failure.
                return JsonConvert.DeserializeObject<int>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return 0;
            }
        }
    }
}
