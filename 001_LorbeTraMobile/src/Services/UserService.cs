/*
 * Performs backend calls for the signed-in user: favourite cars, credit balance, notifications,
 * license status and account deletion. It also loads the two country lists from JSON resources
 * embedded in the assembly. Each network method checks reachability first, then reads the username
 * from the security token store. A missing username either triggers Logout or quietly returns an
 * empty result, depending on the method. The username is then sent as a JSON POST body through a
 * bearer-authorized client. Failed statuses show the response body through ShowAPIError, and each
 * method returns a neutral value (nothing, an empty list, zero or false).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.DTO.User;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.User;

namespace LorbeTra.Mobile.Services
{
    public class UserService : IUserService
    {
        private readonly IConnectivityCheckService _connectivityCheckService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        public UserService(IConnectivityCheckService connectivityCheckService, IHttpClientFactory httpClientFactory, ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// The username is read from the store twice: once for this check and again when the
        /// request body is built.
        /// </summary>
        public async Task DeleteFavouriteCar(int carId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return;
            }

            // Without a stored username the user is logged out and no request is sent.
            if(string.IsNullOrEmpty(await _securityTokenDataStore.GetUsername()))
            {
                Utils.Logout();
                return;
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            var dto = new SaveFavouriteCarDTO
            {
                CarId = carId,
                Username =await _securityTokenDataStore.GetUsername()
            };

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/DeleteUserFavouriteCar", content);
            string data = await response.Content.ReadAsStringAsync();

            // Success needs no further action; only a failure gives the user feedback.
            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(data);
                return;
            }
        }

        /// <summary>
        /// Reads the embedded country-code JSON from the calling assembly, so it must be called
        /// from the assembly that holds the resource. It sets FirstCharacter to the first letter of
        /// each CountryName, for example "Malaysia" gives "M". A null or empty CountryName makes
        /// Substring throw.
        /// </summary>
        public List<CountryViewModel> GetCountryCodeList()
        {
            List<CountryViewModel> countryCodeViewModel = new List<CountryViewModel>();

            // A resource name that is not found yields a null stream, and the StreamReader
            // constructor then throws.
            using (StreamReader sr = new StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream("LorbeTra.Mobile.Resources.LocalJson.CountryCodeJson.txt")))
            {
                countryCodeViewModel = JsonConvert.DeserializeObject<List<CountryViewModel>>(sr.ReadToEnd());

                foreach (CountryViewModel vm in countryCodeViewModel)
                {
                    vm.FirstCharacter = vm.CountryName.Substring(0, 1);
                }

                return countryCodeViewModel;
            }
        }

        /// <summary>
        /// Works like GetCountryCodeList but uses the country-name resource and takes
        /// FirstCharacter from the En field.
        /// </summary>
        public List<CountryNameViewModel> GetCountryName()
        {
            List<CountryNameViewModel> countryNameViewModel = new List<CountryNameViewModel>();

            using (StreamReader sr = new StreamReader(Assembly.GetCallingAssembly().GetManifestResourceStream("LorbeTra.Mobile.Resources.LocalJson.CountryName.txt")))
            {
                countryNameViewModel = JsonConvert.DeserializeObject<List<CountryNameViewModel>>(sr.ReadToEnd());

                foreach (CountryNameViewModel vm in countryNameViewModel)
                {
                    vm.FirstCharacter = vm.En.Substring(0, 1);
                }

                return countryNameViewModel;
            }
        }

        /// <summary>
        /// Unlike the save and delete calls, a missing username here returns an empty list without
        /// logging out.
        /// </summary>
        public async Task<List<CarDTO>> GetSavedFavouriteCar()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarDTO>();
            }

            if (string.IsNullOrEmpty(await _securityTokenDataStore.GetUsername()))
            {
                return new List<CarDTO>();
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            var dto = new UserDto
            {
                Username = await _securityTokenDataStore.GetUsername()
            };

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/GetUserFavouriteCar", content);
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarDTO>>(data);
            }

            Utils.ShowAPIError(data);
            return new List<CarDTO>();
        }

        /// <summary>
        /// Every failure path returns zero (new decimal() is 0m), so a zero balance cannot be told
        /// apart from a failed call.
        /// </summary>
        public async Task<decimal> GetUserCreditBalance()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new decimal();
            }

            if (string.IsNullOrEmpty(await _securityTokenDataStore.GetUsername()))
            {
                Utils.Logout();
                return new decimal();
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            var dto = new UserDto
            {
                Username = await _securityTokenDataStore.GetUsername()
            };

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/GetUserCreditBalance", content);
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                UserCreditBalanceDTO userCreditBalanceDTO = JsonConvert.DeserializeObject<UserCreditBalanceDTO>(data);

                // If the body deserializes to null, or AvailableCredit is null, the result falls
                // back to 0.
                return userCreditBalanceDTO?.AvailableCredit ?? 0;
            }

            Utils.ShowAPIError(data);
            return new decimal();
        }

        /// <summary>
        /// As with favourites, a missing username gives an empty list rather than a logout.
        /// </summary>
        public async Task<List<NotificationDTO>> GetUserNotification()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<NotificationDTO>();
            }

            if (string.IsNullOrEmpty(await _securityTokenDataStore.GetUsername()))
            {
                return new List<NotificationDTO>(); ;
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            var dto = new UserDto
            {
                Username = await _securityTokenDataStore.GetUsername()
            };

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/notification/GetUserNotification", content);
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                List<NotificationDTO> UserNotification = JsonConvert.DeserializeObject<List<NotificationDTO>>(data);

                foreach (NotificationDTO dtoI in UserNotification)
                {
                    // Server timestamps are relabelled as UTC whatever Kind they were parsed with,
                    // then converted to device time. For example, 02:00 UTC becomes 10:00 on a
                    // UTC+8 device.
                    dtoI.CreatedAt = DateTime.SpecifyKind(dtoI.CreatedAt, DateTimeKind.Utc).ToLocalTime();
                }

                return UserNotification;
            }

            Utils.ShowAPIError(data);
            return new List<NotificationDTO>();
        }

        /// <summary>
        /// Reads the username once and reuses it for both the check and the request body.
        /// </summary>
        public async Task SaveFavouriteCar(int carId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return;
            }

            string username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return;
            }

            var dto = new SaveFavouriteCarDTO
            {
                CarId = carId,
                Username = username
            };

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SaveFavouriteCar", content);
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return;
            }

            Utils.ShowAPIError(data);
        }

        /// <summary>
        /// Returns true only on a success status. This method does not clear the stored username or
        /// token itself.
        /// </summary>
        public async Task<bool> DeleteUserAccount()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            var dto = new DeleteAccountDTO
            {
                Username = username
            };

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/DeleteAccount", content);
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(data);
            return false;
        }

        /// <summary>
        /// Returns the server's JSON boolean. Every failure path returns false, which is the same
        /// value as "not expired".
        /// </summary>
        public async Task<bool> CheckLicenseExpired()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username =await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            var dto = new UserDto
            {
                Username = username,
            };

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/CheckLicenseExpired", content);
            string data = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<bool>(data);
            }

            Utils.ShowAPIError(data);
            return false;
        }
    }
}
