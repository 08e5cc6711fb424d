/*
 * Fetches announcement lists from a remote API and returns them with their creation times moved to
 * local time. Both methods first check that the HTTPS remote is reachable. If it is not, they show
 * a network error and return an empty list. The owner lookup then reads the stored username,
 * logging out and returning an empty list when it is null or empty, and posts it as JSON. The
 * renter lookup posts a fresh UserDto instead. Requests use a client from the injected factory
 * that carries a bearer token, and a non-success response has its body shown as an API error.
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
using LorbeTra.Mobile.DTO.Announcement;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Services
{
    public class AnnouncementService : IAnnouncementService
    {
        #region Constructor

        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        /// <summary>
        /// The three dependencies are injected and kept for the service's lifetime; none of them is
        /// checked for null here.
        /// </summary>
        public AnnouncementService(IConnectivityCheckService connectivityCheckService,
            IHttpClientFactory httpClientFactory, ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        #endregion

        #region Public Methods

        public async Task<List<AnnouncementDTO>> GetAllOwnerAnnouncement()
        {
            bool networkConnectionResult = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!networkConnectionResult)
            {
                Utils.ShowNetworkError();
                // On the network, login and HTTP-status failure paths, callers get an empty list
                // rather than null, so they can bind or iterate without a null check.
                return new List<AnnouncementDTO>();
            }

            string username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new List<AnnouncementDTO>();
            }

            var model = new UserDto
            {
                Username = username
            };

            var client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            // The model is serialized with Newtonsoft.Json and sent as a UTF-8 body with an
            // application/json content type.
            var payload = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            var response = await client.PostAsync("api/v1/announcement/GetAllForOwner", payload);
            // The body is read before the status check because it serves either as the JSON list
            // or as the text passed to the error display.
            var content = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<List<AnnouncementDTO>>(content);

                foreach (var item in result)
                {
                    // Each timestamp is marked UTC whatever Kind it was parsed with and then
                    // converted. For example, 08:00 UTC becomes 16:00 on a device set to UTC+8.
                    item.CreatedAt = DateTime.SpecifyKind(item.CreatedAt, DateTimeKind.Utc).ToLocalTime();
                }

                return result;
            }
            else
            {
                Utils.ShowAPIError(content);

                return new List<AnnouncementDTO>();
            }
        }

        public async Task<List<AnnouncementDTO>> GetAllRenterAnnouncement()
        {
            bool networkConnectionResult = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!networkConnectionResult)
            {
                Utils.ShowNetworkError();
                return new List<AnnouncementDTO>();
            }

            // Unlike the owner lookup, no username is read or checked here, so the body is a
            // UserDto holding only its default values.
            var model = new UserDto();

            var client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var payload = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            var response = await client.PostAsync("api/v1/announcement/GetAllForRenter", payload);
            var content = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<List<AnnouncementDTO>>(content);

                foreach (var item in result)
                {
                    item.CreatedAt = DateTime.SpecifyKind(item.CreatedAt, DateTimeKind.Utc).ToLocalTime();
                }

                return result;
            }
            else
            {
                Utils.ShowAPIError(content);

                return new List<AnnouncementDTO>();
            }
        }

        #endregion
    }
}
