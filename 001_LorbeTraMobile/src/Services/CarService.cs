/*
 * Calls the backend's car endpoints for the mobile app. Every public method first asks the
 * connectivity service whether the API host is reachable, then takes a bearer-token HttpClient
 * from the factory. It sends either a GET with query parameters or a POST with a JSON body, and
 * deserializes the JSON reply with Newtonsoft.Json. An unreachable host or a non-success status is
 * shown through a Utils popup and turned into a fallback value rather than thrown: an empty list,
 * null or false, depending on the return type. Only the booked-time call also reads the stored
 * username, and it logs out when none is saved.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Services
{
    public class CarService : ICarService
    {
        /// <summary>
        /// Collaborators are injected once and never reassigned; the service keeps no other state
        /// between calls.
        /// </summary>
        readonly IConnectivityCheckService _connectivityCheckService;
        readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Only GetCarBookedTime reads this store, to get the username it posts.
        /// </summary>
        readonly ISecurityTokenDataStore _securityTokenDataStore;

        public CarService(IConnectivityCheckService connectivityCheckService,
                            IHttpClientFactory httpClientFactory,
                            ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        public async Task<List<CarBrandDTO>> GetAllCarBrandAndModel()
        {
            // The reachability probe runs before any client is created, so an offline call shows
            // the network popup and returns without sending a request.
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                // Callers get an empty list rather than null, so they can bind or iterate it
                // directly; the error-status branch below uses the same fallback.
                return new List<CarBrandDTO>();
            }

            // The relative paths passed to GetAsync and PostAsync only resolve if this client
            // carries a BaseAddress.
            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync("api/v1/shared/GetAllCarBrands");
            // The body is read before the status check because both branches need it: it is parsed
            // as JSON on success and handed to ShowAPIError on failure.
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // A body of literal null deserializes to null, so a success status alone does not
                // guarantee a non-null list.
                return JsonConvert.DeserializeObject<List<CarBrandDTO>>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<CarBrandDTO>();
            }
        }

        /// <summary>
        /// Same flow as GetAllCarBrandAndModel against the shared car-spec endpoint: it returns the
        /// server's list, or an empty list when offline or on an error status.
        /// </summary>
        public async Task<List<CarSpecDTO>> GetAllCarSpecs()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarSpecDTO>();
            }
            
            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync("api/v1/shared/GetAllCarSpec");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarSpecDTO>>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<CarSpecDTO>();
            }
        }

        /// <summary>
        /// Same flow as the brand list, but it calls the car route instead of the shared route.
        /// </summary>
        public async Task<List<StateCarNumberDTO>> GetAllStatesCarNumber()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<StateCarNumberDTO>();
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync("api/v1/car/GetAllStatesCarNumber");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<StateCarNumberDTO>>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<StateCarNumberDTO>();
            }
        }

        public async Task<List<CarDTO>> GetAvailableCar(GetCarFilter dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarDTO>();
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            // The caller's filter is serialized as UTF-8 JSON, so every property Json.NET writes,
            // including default and null values, reaches the search.
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync("api/v1/car/GetAvailableCar", content);
            var responseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarDTO>>(responseContent);
            }
            else
            {
                Utils.ShowAPIError(responseContent);
                return new List<CarDTO>();
            }
        }
        /// <summary>
        /// The single tag is posted wrapped in a GetCarByTagDTO object rather than as a bare JSON
        /// string.
        /// </summary>
        public async Task<List<CarDTO>> GetAvailableCarByTag(string tag)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarDTO>();
            }

            GetCarByTagDTO dto = new GetCarByTagDTO();
            dto.Tag = tag;
            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync("api/v1/car/GetAvailableCarByTag", content);
            var responseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarDTO>>(responseContent);
            }
            else
            {
                Utils.ShowAPIError(responseContent);
                return new List<CarDTO>();
            }
        }

        /// <summary>
        /// The request has the same shape as GetAvailableCarByTag; only the endpoint differs.
        /// </summary>
        public async Task<List<CarDTO>> GetCarByAirportTag(string tag)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarDTO>();
            }

            GetCarByTagDTO dto = new GetCarByTagDTO();
            dto.Tag = tag;
            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync("api/v1/car/GetCarByAirportTag", content);
            var responseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarDTO>>(responseContent);
            }
            else
            {
                Utils.ShowAPIError(responseContent);
                return new List<CarDTO>();
            }
        }

        /// <summary>
        /// stateId is an int, so interpolating it into the query needs no escaping; for example, 7
        /// gives GetCarByState?stateId=7.
        /// </summary>
        public async Task<List<CarDTO>> GetCarByState(int stateId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarDTO>();
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync($"api/v1/car/GetCarByState?stateId={stateId}");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarDTO>>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<CarDTO>();
            }
        }

        /// <summary>
        /// This is a single-object lookup, so both failure paths return null instead of an empty
        /// list, and callers must null-check the result.
        /// </summary>
        public async Task<CarDetailDTO> GetCarDetail(int carId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync($"api/v1/car/GetCarDetail?carId={carId}");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<CarDetailDTO>(content);
                // The guard covers a body of literal null; otherwise review timestamps are
                // rewritten in place before the object is returned.
                if (result != null)
                {
                    foreach (var review in result.Reviews)
                    {
                        // SpecifyKind relabels the parsed value as UTC without moving its ticks,
                        // and ToLocalTime then shifts it to device time; for example, 10:00 from
                        // the server shows as 12:00 on a device at UTC+2.
                        review.CreatedAt = DateTime.SpecifyKind(review.CreatedAt, DateTimeKind.Utc).ToLocalTime();
                    }
                }
                return result;
            }
            else
            {
                Utils.ShowAPIError(content);
                return null;
            }
        }

        /// <summary>
        /// The lookup is keyed by rental request rather than by car, and the review dates in the
        /// reply get the same UTC-to-local conversion as in GetCarDetail.
        /// </summary>
        public async Task<GuestProfileReviewDTO> GetGuestProfileReview(int carRentalRequestId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync($"api/v1/car/GetGuestProfileReview?carRentalRequestId={carRentalRequestId}");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<GuestProfileReviewDTO>(content);
                if (result != null)
                {
                    foreach (var review in result.Reviews)
                    {
                        review.CreatedAt = DateTime.SpecifyKind(review.CreatedAt, DateTimeKind.Utc).ToLocalTime();
                    }
                }
                return result;
            }
            else
            {
                Utils.ShowAPIError(content);
                return null;
            }
        }

        /// <summary>
        /// The car id is sent in the query string, so only that car's photos are returned.
        /// </summary>
        public async Task<List<CarPhotoDTO>> GetCarPhotos(int carId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarPhotoDTO>();
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync($"api/v1/car/GetCarPhoto?carId={carId}");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarPhotoDTO>>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<CarPhotoDTO>();
            }
        }

        /// <summary>
        /// The location search posts the GetNearbyCarDTO as JSON and returns the matching cars, or
        /// an empty list when offline or on an error status.
        /// </summary>
        public async Task<List<CarDTO>> GetNearbyCarByLocation(GetNearbyCarDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<CarDTO>();
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync("api/v1/car/GetNearbyCarByLocation", content);
            var responseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<CarDTO>>(responseContent);
            }
            else
            {
                Utils.ShowAPIError(responseContent);
                return new List<CarDTO>();
            }
        }

        /// <summary>
        /// False covers three outcomes (offline, an error status, and a server answer of false), so
        /// the result alone cannot tell them apart.
        /// </summary>
        public async Task<bool> GetSelfDeliverOption(int carRentalRequestId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return false;
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync($"api/v1/car/GetSelfDeliverOption?carRentalRequestId={carRentalRequestId}");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The body is expected to be a bare JSON boolean such as true or false.
                return JsonConvert.DeserializeObject<bool>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return false;
            }
        }

        /// <summary>
        /// Fetches the fuel package options with no parameters and uses the same empty-list
        /// fallback.
        /// </summary>
        public async Task<List<VehicleFuelPackageDTO>> GetVehicleFuelPackage()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return new List<VehicleFuelPackageDTO>();
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync("api/v1/car/GetVehicleFuelPackage");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<VehicleFuelPackageDTO>>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return new List<VehicleFuelPackageDTO>();
            }
        }

        /// <summary>
        /// Unlike the other list methods, every failure path here returns null instead of an empty
        /// list, so callers must null-check the result.
        /// </summary>
        public async Task<List<BookedTimeDTO>> GetCarBookedTime(int carId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            // A null or empty username triggers Utils.Logout and returns null before any client is
            // created, so this check must stay ahead of the request.
            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            // The car id and the username travel together in the POST body rather than in the
            // query string.
            GetBookedTimeDTO dto = new GetBookedTimeDTO();
            dto.CarId = carId;
            dto.Username = username;
            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync($"api/v1/car/GetCarBookedTime", content);
            var responseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<List<BookedTimeDTO>>(responseContent);
                // Both ends of each booked interval are relabelled as UTC and converted to device
                // time; for example, 08:00 to 10:00 from the server shows as 13:30 to 15:30 at
                // UTC+5:30.
                foreach (var item in result)
                {
                    item.StartDateTime = DateTime.SpecifyKind(item.StartDateTime, DateTimeKind.Utc).ToLocalTime();
                    item.EndDateTime = DateTime.SpecifyKind(item.EndDateTime, DateTimeKind.Utc).ToLocalTime();
                }
                return result;
            }
            else
            {
                Utils.ShowAPIError(responseContent);
                return null;
            }
        }

        /// <summary>
        /// The nullable decimal lets null stand for offline or an error; a reply of 12.5 comes back
        /// as 12.5m, and a JSON null also comes back as null.
        /// </summary>
        public async Task<decimal?> GetCarPlatformFees(int CarRentalRequestId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();
                return null;
            }

            HttpClient client = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            HttpResponseMessage response = await client.GetAsync($"api/v1/car/GetCarPlatformFees?CarRentalRequestId={CarRentalRequestId}");
            var content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<decimal?>(content);
            }
            else
            {
                Utils.ShowAPIError(content);
                return null;
            }
        }
    }
}
