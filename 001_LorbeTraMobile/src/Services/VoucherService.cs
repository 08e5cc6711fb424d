/*
 * Wraps the voucher endpoints of the remote API for the mobile app and turns their JSON replies
 * into voucher lists or a success flag. Every public method follows the same path: check HTTPS
 * reachability, usually read the stored username, build a request DTO, serialize it to JSON and
 * POST it through the bearer-token client. The reply is then either deserialized or handed to the
 * shared API error display. On the unreachable and error-status branches, each method shows a
 * message and returns an empty list or false. The class holds only its three injected services and
 * keeps no state between calls.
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
using LorbeTra.Mobile.DTO.Voucher;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using Utils = LorbeTra.Mobile.Utilities.Utils;

namespace LorbeTra.Mobile.Services
{
    /// <summary>
    /// Stateless service over the voucher routes, so one instance can serve repeated calls in any
    /// order.
    /// </summary>
    public class VoucherService : IVoucherService
    {
        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        public VoucherService(IConnectivityCheckService connectivityCheckService, IHttpClientFactory httpClientFactory, ISecurityTokenDataStore securityTokenDataStore)
        {
			_connectivityCheckService = connectivityCheckService;
			_httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
		}

        /// <summary>
        /// Lists public vouchers for the signed-in user, with start and end times converted to
        /// local time.
        /// </summary>
        public async Task<List<VoucherDTO>> GetAllPublicVouhcer()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                // Nothing is posted when the remote host is unreachable; the caller gets a fresh
                // empty list after the network alert.
                Utils.ShowNetworkError();
                return new List<VoucherDTO>();
            }

            string username = await _securityTokenDataStore.GetUsername();
            // Without a stored username this returns an empty list silently, with no login prompt,
            // unlike RedeemVoucher.
            if (string.IsNullOrEmpty(username))
            {
                return new List<VoucherDTO>();
            }

            UserDto userDto = new UserDto();
            userDto.Username = username;
            // The client comes from the factory on every call, with the bearer token already
            // attached.
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent httpContent = new StringContent(JsonConvert.SerializeObject(userDto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/voucher/GetAllPublicVouhcer", httpContent);
            // The body is read before the status check so the same text can go to ShowAPIError
            // when the status is not a success.
            string apiResultContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // The loop below runs straight over the deserialized list, so the reply is
                // expected to be a JSON array.
                List<VoucherDTO> result = JsonConvert.DeserializeObject<List<VoucherDTO>>(apiResultContent);

                foreach(var voucher in result)
                {
                    // The server times are treated as UTC whatever kind they were parsed with,
                    // then shifted to device time; a 02:00 value becomes 09:00 on a device at
                    // UTC+7.
                    voucher.StartTime = DateTime.SpecifyKind(voucher.StartTime, DateTimeKind.Utc).ToLocalTime();
                    voucher.EndTime = DateTime.SpecifyKind(voucher.EndTime, DateTimeKind.Utc).ToLocalTime();
                }
                return result;
            }

            Utils.ShowAPIError(apiResultContent);
            return new List<VoucherDTO>();
        }

        /// <summary>
        /// Fetches the latest promotions with the same UTC-to-local time handling as the other
        /// lists.
        /// </summary>
        public async Task<List<VoucherDTO>> GetLatestPromo()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<VoucherDTO>();
            }

            // Unlike the other calls, this one does not read the stored username, so the UserDto
            // is sent with Username unset and no login is required on the client side.
            UserDto userDto = new UserDto();
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent httpContent = new StringContent(JsonConvert.SerializeObject(userDto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/voucher/GetLatestPromo", httpContent);
            string apiResultContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                List<VoucherDTO> result = JsonConvert.DeserializeObject<List<VoucherDTO>>(apiResultContent);

                foreach (var voucher in result)
                {
                    voucher.StartTime = DateTime.SpecifyKind(voucher.StartTime, DateTimeKind.Utc).ToLocalTime();
                    voucher.EndTime = DateTime.SpecifyKind(voucher.EndTime, DateTimeKind.Utc).ToLocalTime();
                }
                return result;
            }

            Utils.ShowAPIError(apiResultContent);
            return new List<VoucherDTO>();
        }

        /// <summary>
        /// Lists the vouchers held in the signed-in user's wallet, following the same steps and
        /// time conversion as GetAllPublicVouhcer.
        /// </summary>
        public async Task<List<VoucherDTO>> GetUserWalletVoucher()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<VoucherDTO>();
            }

            string username = await _securityTokenDataStore.GetUsername();
            // A missing username again yields an empty list with no alert.
            if (string.IsNullOrEmpty(username))
            {
                return new List<VoucherDTO>();
            }

            UserDto userDto = new UserDto();
            userDto.Username = username;
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent httpContent = new StringContent(JsonConvert.SerializeObject(userDto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/voucher/GetUserWalletVoucher", httpContent);
            string apiResultContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                List<VoucherDTO> result = JsonConvert.DeserializeObject<List<VoucherDTO>>(apiResultContent);

                foreach (var voucher in result)
                {
                    voucher.StartTime = DateTime.SpecifyKind(voucher.StartTime, DateTimeKind.Utc).ToLocalTime();
                    voucher.EndTime = DateTime.SpecifyKind(voucher.EndTime, DateTimeKind.Utc).ToLocalTime();
                }

                return result;
            }

            Utils.ShowAPIError(apiResultContent);
            return new List<VoucherDTO>();
        }

        /// <summary>
        /// Claims one voucher for the signed-in user and reports whether the server accepted the
        /// claim.
        /// </summary>
        public async Task<bool> RedeemVoucher(int voucherId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username = await _securityTokenDataStore.GetUsername();
            // This is the only method that tells the user to log in when no username is stored,
            // since redeeming is a direct user action.
            if (string.IsNullOrEmpty(username))
            {
                Utils.ShowAlert(AppResources.Alert, AppResources.PleaseLoginToContinue);
                return false;
            }

            // The request carries both the voucher id and the username; the id is sent as given,
            // without any check on the client side.
            ClaimVoucherDTO voucher = new ClaimVoucherDTO();
            voucher.VoucherId = voucherId;
            voucher.Username = username;
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent httpContent = new StringContent(JsonConvert.SerializeObject(voucher), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/voucher/RedeemVoucher", httpContent);
            string apiResultContent = await response.Content.ReadAsStringAsync();

            // Any success status counts as redeemed, and the reply body is ignored in that case.
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            Utils.ShowAPIError(apiResultContent);
            return false;

        }

        /// <summary>
        /// Looks up vouchers matching a code for the signed-in user, returning them with local
        /// start and end times.
        /// </summary>
        public async Task<List<VoucherDTO>> SearchVoucherByCode(string code)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<VoucherDTO>();
            }

            string username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                return new List<VoucherDTO>();
            }


            // The code is passed through unchanged, so null or empty input still reaches the
            // server.
            SearchVoucherDTO voucher = new SearchVoucherDTO();
            voucher.Code = code;
            voucher.Username = username;
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent httpContent = new StringContent(JsonConvert.SerializeObject(voucher), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/voucher/SearchVoucherByCode", httpContent);
            string apiResultContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // Search results get the same UTC-to-local conversion as the other lists.
                List<VoucherDTO> result = JsonConvert.DeserializeObject<List<VoucherDTO>>(apiResultContent);

                foreach (var found in result)
                {
                    found.StartTime = DateTime.SpecifyKind(found.StartTime, DateTimeKind.Utc).ToLocalTime();
                    found.EndTime = DateTime.SpecifyKind(found.EndTime, DateTimeKind.Utc).ToLocalTime();
                }

                // A successful reply with no matches shows a hard-coded alert, not an AppResources
                // string, and the empty list is still returned to the caller.
                if (result.Count == 0)
                {
                    Utils.ShowAlert("Alert", "Voucher code not available");
                }
                return result;
            }

            // Error-status replies show the server's text and return a new empty list, so the
            // caller sees the same result as for no matches, only without the not-available alert.
            Utils.ShowAPIError(apiResultContent);
            return new List<VoucherDTO>();
        }
    }
}
