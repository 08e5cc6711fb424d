/*
 * Fetches shared reference data and app-level settings from the backend through a
 * bearer-authorized HttpClient. The list endpoints check reachability, send a GET, read the body
 * and deserialize it when the status is a success. On any failure they show an error and return a
 * new empty list instead of null. The single-value calls (download link, support number and
 * version check) are wrapped in try/catch. On an exception they show the message in an alert,
 * report it to App Center Crashes and return a fixed fallback.
 */
using Microsoft.AppCenter.Crashes;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Services
{
    public class SharedService : ISharedService
    {
        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;

        public SharedService(IConnectivityCheckService connectivityCheckService, IHttpClientFactory httpClientFactory)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
        }

        public async Task<List<LocationDTO>> GetAllAirportLocation()
        {
            // Reachability is checked before any client is created, so an offline device gets the
            // network-error message and an empty list without a request being made.
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<LocationDTO>();
            }

            // The request paths below are relative, so they resolve only against a base address
            // that the factory's client already holds.
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            HttpResponseMessage response = await httpClient.GetAsync("api/v1/shared/GetAllAirportLocation");
            // The body is read before the status check so that the same text can be passed to
            // ShowAPIError when the call fails.
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // Newtonsoft returns null rather than a list when the body is the JSON literal
                // null.
                return JsonConvert.DeserializeObject<List<LocationDTO>>(data);
            }

            Utils.ShowAPIError(data);
            return new List<LocationDTO>();
        }

        public async Task<List<StateDTO>> GetAllStates()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<StateDTO>();
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            HttpResponseMessage response = await httpClient.GetAsync("api/v1/shared/GetAllStates");
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<StateDTO>>(data);
            }

            Utils.ShowAPIError(data);
            return new List<StateDTO>();
        }

        /// <summary>
        /// Same pattern as the calls above, deserializing the rush-booking settings as a list of
        /// SettingDTO.
        /// </summary>
        public async Task<List<SettingDTO>> GetRushBookingSetting()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<SettingDTO>();
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            HttpResponseMessage response = await httpClient.GetAsync("api/v1/shared/GetRushBookingSetting");
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<SettingDTO>>(data);
            }

            Utils.ShowAPIError(data);
            return new List<SettingDTO>();
        }

        /// <summary>
        /// No error message is shown when the device is offline or the status fails; both paths
        /// fall through to the same fixed site address that an exception also leads to.
        /// </summary>
        public async Task<string> GetDownloadLink()
        {
            try
            {
                if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
                {
                    return "https://www.carrental.example/";
                }

                HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

                HttpResponseMessage response = await httpClient.GetAsync("api/v1/shared/GetDownloadLink");
                string data = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    // The raw response body is returned as the link, without JSON deserialization.
                    return data;
                }
            }
            catch (Exception e)
            {
               
                // The alert is awaited before the error is reported, so the report is sent only
                // after the user dismisses the dialog.
                await App.Current.MainPage.DisplayAlert("Alert", e?.Message, "Ok");
                Crashes.TrackError(e);
            }

            return "https://www.carrental.example/";
        }

        /// <summary>
        /// Returns the support number as the raw body text, or an empty string when offline, on an
        /// error status or on an exception. The rental id is an int, so it goes into the query
        /// string unescaped.
        /// </summary>
        public async Task<string> GetRenterSupportNumber(int rentalId)
        {
            try
            {
                if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
                {
                    Utils.ShowNetworkError();
                    return string.Empty;
                }

                HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

                HttpResponseMessage response = await httpClient.GetAsync($"api/v1/shared/GetRenterSupportNumber?rentalID={rentalId}");
                string data = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    return data;
                }
            }
            catch (Exception e)
            {

                await App.Current.MainPage.DisplayAlert("Alert", e?.Message, "Ok");
                Crashes.TrackError(e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Each failure path (offline, error status or exception) returns true, so the app is
        /// reported as already up to date whenever the server cannot confirm otherwise.
        /// </summary>
        public async Task<bool> CheckAppIsLatestVersion()
        {
            try
            {
                if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
                {
                    Utils.ShowNetworkError();
                    return true;
                }
                AppVersionCheckDTO dto = new AppVersionCheckDTO();

                // Only "Android" and "iOS" are mapped; any other platform leaves OS at the enum's
                // default value.
                if (Device.RuntimePlatform == "Android")
                {
                    dto.OS = PhoneOSType.Android;
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    dto.OS = PhoneOSType.iOS;
                }

                HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
                // VersionTracking.CurrentVersion is the version string of the installed build,
                // which the server compares against.
                dto.Version = VersionTracking.CurrentVersion;

                StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await httpClient.PostAsync("api/v1/shared/CheckAppIsLatestVersion", content);
                string data = await response?.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    // The server answer is a JSON boolean, so a body of "false" means a newer
                    // version exists.
                    return JsonConvert.DeserializeObject<bool>(data);
                }
            }
            catch (Exception e)
            {
               
                await App.Current.MainPage.DisplayAlert("Alert", e?.Message, "Ok");
                Crashes.TrackError(e);
            }

            return true;
        }
    }
}
