/*
 * Calls the backend's pickup-and-return endpoints for a rental: reading the rental status, status
 * log, uploaded images with their review status and latest return method, and updating fulfilment
 * and renter review status. Each method checks HTTPS reachability, reads the stored username,
 * writes it into the caller's DTO, POSTs that DTO as UTF-8 JSON with a bearer-token client, and
 * deserializes the body on success. On failure each returns a neutral value
 * (RentalStatus.NotFound, false or null). Offline and logged-out cases show a network error or log
 * out, and most methods also show the body of a failed response as an API error. A successful
 * fulfilment update also sends two MessagingCenter refresh messages.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Services
{
    public class PickupReturnService : IPickupReturnService
    {
        /// <summary>
        /// These injected dependencies are shared by all six methods and are only assigned in the
        /// constructor.
        /// </summary>
        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        public PickupReturnService(IConnectivityCheckService connectivityCheckService,
            IHttpClientFactory httpClientFactory,
            ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// NotFound is also the failure result, so a caller cannot tell "no rental" from an offline
        /// device, a missing user or a server error.
        /// </summary>
        public async Task<RentalStatus> GetCurrentRentalStatus(GetRentalStatusDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return RentalStatus.NotFound;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return RentalStatus.NotFound;
            }

            // The caller's DTO is modified: its Username is always replaced by the stored value,
            // whatever the caller set, and the change remains after the call.
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            // The request path is relative and resolves against the base address of the factory's
            // client.
            var response = await httpClient.PostAsync("api/v1/pickupreturn/GetCurrentRentalStatus", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The body goes straight into the RentalStatus enum. Json.NET accepts either a
                // numeric value or a member name for it.
                return JsonConvert.DeserializeObject<RentalStatus>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return RentalStatus.NotFound;
            }
        }

        /// <summary>
        /// Returns true only when the server answers with a success status. The response body is
        /// not read as a result.
        /// </summary>
        public async Task<bool> UpdateCarRentalStatus(UpdateRentalDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return false;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/pickupreturn/UpdateCarRentalFullfilmentStatus", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // Both messages are sent only after a success, with this service as the sender and
                // no payload. Only subscribers registered for these names with PickupReturnService
                // as the sender type receive them.
                MessagingCenter.Send(this, "refreshRentals");
                MessagingCenter.Send(this, "refreshTrips");
                return true;
            }
            else
            {
                Utils.ShowAPIError(content);
                return false;
            }
        }

        /// <summary>
        /// Unlike the other methods here, a non-success status returns null without showing the
        /// response body. Only the offline and missing-user cases give the user feedback.
        /// </summary>
        public async Task <CarRequestStatusLogDTO> GetCarRequestStatusLog(GetCarRequestStatusLogDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/pickupreturn/GetCarRequestStatusLog", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The body is deserialized as a single log object. A caller receives null both for
                // a handled failure and for a JSON null body.
                return JsonConvert.DeserializeObject<CarRequestStatusLogDTO>(content);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This takes the same GetRentalStatusDTO type as GetCurrentRentalStatus and
        /// GetLatestReturnMethod. One instance can be passed to all three, and each call rewrites
        /// its Username.
        /// </summary>
        public async Task<RentalImageReviewStatusDTO> GetRentalUploadedImageAndReviewStatus(GetRentalStatusDTO dto)
        {

            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/pickupreturn/GetRentalUploadedImageAndReviewStatus", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // A null result means one of three cases: offline, no stored user, or a failed
                // status after the API error was shown.
                return JsonConvert.DeserializeObject<RentalImageReviewStatusDTO>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return null;
            }

        }

        /// <summary>
        /// Success is judged by the status code alone, and nothing from the response body reaches
        /// the caller.
        /// </summary>
        public async Task<bool> UpdateRenterReviewStatus(UpdateReviewStatusDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return false;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/pickupreturn/UpdateRenterReviewStatus", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                Utils.ShowAPIError(content);
                return false;
            }
        }

        /// <summary>
        /// Follows the same null-on-failure rule as GetRentalUploadedImageAndReviewStatus,
        /// including showing the body of a failed response as an API error.
        /// </summary>
        public async Task<RentalReturnMethodDTO> GetLatestReturnMethod(GetRentalStatusDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(dto),
                Encoding.UTF8,
                "application/json");

            var response = await httpClient.PostAsync("api/v1/pickupreturn/GetLatestReturnMethod", stringContent);
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The return method is read from the response body as a single object.
                return JsonConvert.DeserializeObject<RentalReturnMethodDTO>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return null;
            }
        }
    }
}
