/*
 * Wraps the rental endpoints of a remote HTTP API so app screens can fetch trips, cars, bookings
 * and details and can submit requests, reviews, claims and photos. Every public method follows the
 * same sequence: check that the HTTPS remote is reachable, read the stored username, build a JSON
 * or multipart body, get a bearer-token HttpClient from the factory, POST to an api/v1/rental
 * route, then deserialize on success or pass the response text to Utils.ShowAPIError. Each failure
 * path returns a fallback instead of throwing a handled error: an empty list, false, 0 or null.
 * The only shared state is the three injected dependencies, so the methods are independent and can
 * be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Services
{
    /// <summary>
    /// Holds no cache or session of its own, so each call reads the username and gets a client
    /// again; a user change in the token store shows up on the very next call.
    /// </summary>
    public class RenterService : IRenterService
    {
        /// <summary>
        /// Checked first in every method, so no username lookup or request is made while the remote
        /// is unreachable.
        /// </summary>
        private readonly IConnectivityCheckService _connectivityCheckService;
        /// <summary>
        /// Supplies the client that carries the bearer token; the routes passed to PostAsync are
        /// relative, so they resolve against whatever base address this client has.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Read for the username at the start of every method except HostSubmitReview.
        /// </summary>
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        /// <summary>
        /// Stores the dependencies as given, without null checks; a null argument only fails later,
        /// at the first call that uses it.
        /// </summary>
        public RenterService(IConnectivityCheckService connectivityCheckService, 
            IHttpClientFactory httpClientFactory, 
            ISecurityTokenDataStore securityTokenDataStore
            )
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// Returns the stored user's trips with StartTime and EndTime moved from UTC to device
        /// time. It returns an empty list when offline, when the username is empty or on a
        /// non-success status, so callers cannot tell "no trips" from a failure by the result
        /// alone.
        /// </summary>
        public async Task<List<RentalJobDTO>> GetAllRenterTrip()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return new List<RentalJobDTO>();
            }

            // A null or empty username here ends the call with no request sent.
            var username = await _securityTokenDataStore.GetUsername();

            // Unlike most methods below, a missing username does not call Utils.Logout here; the
            // list is just empty.
            if (string.IsNullOrEmpty(username))
            {
                return new List<RentalJobDTO>();
            }

            var dto = new RenterGetTripDTO();
            dto.Username = username;

            // The response body is read before the status check so the same text serves either for
            // deserialization or as the error message shown to the user.
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/GetAllRenterTrip", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<List<RentalJobDTO>>(result);
                foreach (var item in data)
                {
                    // SpecifyKind relabels the server's clock reading as UTC without changing it,
                    // then ToLocalTime shifts it into the device zone; for example, 08:00 from the
                    // server on a UTC+2 device becomes 10:00.
                    item.StartTime = DateTime.SpecifyKind(item.StartTime, DateTimeKind.Utc).ToLocalTime();
                    item.EndTime = DateTime.SpecifyKind(item.EndTime, DateTimeKind.Utc).ToLocalTime();
                }

                return data;
            }

            Utils.ShowAPIError(result);

            return new List<RentalJobDTO>();
        }

        /// <summary>
        /// Sends the device position with the username and returns the cars the server lists as
        /// nearby; it returns an empty list offline, with no username (no logout) or on an error
        /// status.
        /// </summary>
        public async Task<List<AvailableCarDTO>> GetNearbyAvailableCars(double lat, double lng)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return new List<AvailableCarDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                return new List<AvailableCarDTO>();
            }

            // UserDto carries the coordinates as well as the username; the property names set here
            // are what the serializer writes into the JSON body.
            var dto = new DTO.Auth.UserDto();
            dto.CurrentLatitude = lat;
            dto.CurrentLongiture = lng;
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/GetCurrentNearbyCar", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // Returned as deserialized, with no time conversion, unlike the trip and booking
                // results.
                return JsonConvert.DeserializeObject<List<AvailableCarDTO>>(result);
            }

            Utils.ShowAPIError(result);

            return new List<AvailableCarDTO>();
        }

        /// <summary>
        /// Fetches the period options offered for one rental request; the request id is forwarded
        /// unchecked, so 0 or a negative id still reaches the server.
        /// </summary>
        public async Task<List<ExtensionPeriodOptionDTO>> GetExtensionPeriodOptions(int carRentalRequestId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return new List<ExtensionPeriodOptionDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                // A missing username logs the user out before the empty list is returned, which is
                // the pattern most methods from here on follow.
                Utils.Logout();
                return new List<ExtensionPeriodOptionDTO>();
            }

            var dto = new GetExtensionPeriodDTO();
            dto.CarRentalRequestId = carRentalRequestId;
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/GetExtensionPeriodOption", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ExtensionPeriodOptionDTO>>(result);
            }

            Utils.ShowAPIError(result);

            return new List<ExtensionPeriodOptionDTO>();
        }

        /// <summary>
        /// Uploads one drop-off photo as multipart form data with its moment id, username and photo
        /// type; returns true only on a success status, and any response body is then ignored.
        /// </summary>
        public async Task<bool> RenterDropOffAndUploadImages(RenterDropoffDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                // default for bool is false, the same value the other failure paths return.
                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var formData = new MultipartFormDataContent();

            // StreamContent wraps the caller's stream, and ReadAsByteArrayAsync buffers it into
            // memory from the stream's current position; a stream already read to its end yields
            // an empty photo part.
            var memoryStreamContent = new StreamContent(dto.Photo);
            var photoContent = new ByteArrayContent(await memoryStreamContent.ReadAsByteArrayAsync());
            photoContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
            // The file name uses local time to the second, so two uploads in the same second carry
            // the same name, for example photo20240101093000.jpg twice.
            formData.Add(photoContent, "Photo", "photo" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");

            // The form fields are plain strings; CarRentalPhotoMomentId and CarPhotoType are sent
            // as whatever their ToString produces.
            formData.Add(new StringContent(dto.CarRentalPhotoMomentId.ToString()), "CarRentalPhotoMomentId");
            formData.Add(new StringContent(username), "Username");
            formData.Add(new StringContent(dto.CarPhotoType.ToString()), "CarPhotoType");

            var response = await httpClient.PostAsync("api/v1/rental/RenterDropOffAndUploadImages", formData);
            var result = await response.Content.ReadAsStringAsync();

            // The body is read only so it can be shown on failure; a success needs nothing from
            // it.
            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(result);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the stored username into the caller's dto and posts it; returns the integer the
        /// server sends back, or 0 on every failure path.
        /// </summary>
        public async Task<int> SubmitExtendRentalPeriodDTO(SubmitExtendRentalPeriodDTO dto)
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

            // This assignment changes the caller's object, so the username stays set on it after
            // the call returns.
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/SubmitExtendRentalPeriod", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // The body must be a bare JSON number such as 42; a wrapped object like {"id":42}
                // cannot deserialize to int and throws.
                return JsonConvert.DeserializeObject<int>(result);
            }

            Utils.ShowAPIError(result);

            return 0;
        }

        /// <summary>
        /// Uploads a fuel claim photo with the claim figures as multipart form data; the username
        /// is checked for logout but not added to the form.
        /// </summary>
        public async Task<bool> SubmitFuelClaim(SubmitClaimDTO dto)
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

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var formData = new MultipartFormDataContent();

            var memoryStreamContent = new StreamContent(dto.Photo);
            var photoContent = new ByteArrayContent(await memoryStreamContent.ReadAsByteArrayAsync());
            photoContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
            // The name prefix differs from the drop-off upload, and it still uses second-level
            // timestamps, so same-second uploads repeat a name.
            formData.Add(photoContent, "Photo", "doc_photo" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");

            // An integer needs no culture here because its text has no decimal separator.
            formData.Add(new StringContent(dto.CarRentalRequestId.ToString()), "CarRentalRequestId");
            // Numbers are formatted with the invariant culture, so the decimal separator does not
            // follow the device settings.
            formData.Add(new StringContent(dto.TotalClaim.ToString(CultureInfo.InvariantCulture)), "TotalClaim");
            formData.Add(new StringContent(dto.PricePerLitre.ToString(CultureInfo.InvariantCulture)), "PricePerLitre");
            formData.Add(new StringContent(dto.Litre.ToString(CultureInfo.InvariantCulture)), "Litre");

            var response = await httpClient.PostAsync("api/v1/rental/SubmitFuelClaim", formData);
            var result = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(result);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Stamps the stored username onto the review and posts it as JSON; true on a success
        /// status, false on every other path.
        /// </summary>
        public async Task<bool> SubmitReview(SubmitReviewDTO dto)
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

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/SubmitReview", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(result);

            return false;
        }

        /// <summary>
        /// Skips the username lookup entirely, so no logout can happen here and the dto is posted
        /// exactly as the caller filled it in.
        /// </summary>
        public async Task<bool> HostSubmitReview(SubmitReviewDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return false;
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/HostSubmitReview", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(result);

            return false;
        }

        /// <summary>
        /// Builds its own dto from the request id and the stored username; returns true on a
        /// success status, false otherwise.
        /// </summary>
        public async Task<bool> ConfirmRenterPickup(int carRentalRequestId)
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

            var dto = new ConfirmRenterPickupDTO();
            dto.Username = username;
            dto.CarRentalRequestId = carRentalRequestId;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/ConfirmRenterPickup", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(result);

            return false;
        }

        /// <summary>
        /// Posts the new rental request with the stored username and returns the server's integer
        /// reply; 0 marks failure offline, with no username or on an error status.
        /// </summary>
        public async Task<int> AddCarRentalRequest(AddCarRentalRequestDTO dto)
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

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/v1/rental/AddCarRentalRequest", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<int>(result) ;
            }

            Utils.ShowAPIError(result);

            return 0;
        }

        /// <summary>
        /// Returns the stored user's current booking with times moved to device time, or null
        /// offline, with no username (no logout), on an error status, or when a successful body
        /// holds no booking.
        /// </summary>
        public async Task<RentalJobDTO> GetCurrentCarBooking()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                // Returns null without calling Utils.Logout, matching GetAllRenterTrip and
                // GetNearbyAvailableCars.
                return null;
            }

            var dto = new DTO.Auth.UserDto();
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/GetCurrentCarBooking", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<RentalJobDTO>(result);
                // A success body of JSON null deserializes to null, so the time conversion is
                // skipped and null is returned to the caller.
                if(data != null)
                {
                    data.StartTime = DateTime.SpecifyKind(data.StartTime, DateTimeKind.Utc).ToLocalTime();
                    data.EndTime = DateTime.SpecifyKind(data.EndTime, DateTimeKind.Utc).ToLocalTime();
                }

                return data;
            }

            Utils.ShowAPIError(result);

            return null;
        }

        /// <summary>
        /// Posts the caller's dto with the stored username and returns the integer from the body; 0
        /// is returned on each failure path.
        /// </summary>
        public async Task<int> RequestDamagedMomentId(RequestDamagedMomentIdDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();

                return 0;
            }

            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/RequestDamagedMomentId", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<int>(result);
            }

            Utils.ShowAPIError(result);

            return 0;
        }

        /// <summary>
        /// Same flow as RequestDamagedMomentId but with the PickupReturn dto type and the drop-off
        /// route; the integer returned is the server's reply, or 0 on failure.
        /// </summary>
        public async Task<int> RequestDropOffMomentId(DTO.PickupReturn.RequestMomentIdDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();

                return 0;
            }

            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/RequestDropOffMomentId", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<int>(result);
            }

            Utils.ShowAPIError(result);

            return 0;
        }

        /// <summary>
        /// Fills the username into the caller's dto and returns the deserialized details with no
        /// time conversion; null on each failure path.
        /// </summary>
        public async Task<RentalDetailsDTO> GetRentalDetails(GetRentalDetailsDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();

                return default(RentalDetailsDTO);
            }

            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/GetRentalDetails", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // A success body of JSON null also yields null here, the same value the failure
                // paths return.
                return JsonConvert.DeserializeObject<RentalDetailsDTO>(result);
            }

            Utils.ShowAPIError(result);

            return null;
        }

        /// <summary>
        /// Posts the complaint with the stored username and returns the server's integer reply, or
        /// 0 on every failure path.
        /// </summary>
        public async Task<int> HostSubmitComplaint(DTO.Rental.SubmitComplaintDTO dto)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();

                return 0;
            }

            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/HostSubmitComplaint", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<int>(result);
            }

            Utils.ShowAPIError(result);

            return 0;
        }

        /// <summary>
        /// Uploads one photo for a complaint id with the username as multipart form data; true only
        /// on a success status.
        /// </summary>
        public async Task<bool> HostSubmitComplaintPhoto(DTO.Rental.SubmitComplaintPhotoDTO dto)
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

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var formData = new MultipartFormDataContent();

            var memoryStreamContent = new StreamContent(dto.Photo);
            var photoContent = new ByteArrayContent(await memoryStreamContent.ReadAsByteArrayAsync());
            photoContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
            // A new Guid in the name makes each upload's file name distinct even within the same
            // second, unlike the timestamped names above.
            formData.Add(photoContent, "Photo", $"photo{Guid.NewGuid().ToString()}.jpg");

            formData.Add(new StringContent(dto.ComplaintId.ToString()), "ComplaintId");
            formData.Add(new StringContent(username), "Username");

            var response = await httpClient.PostAsync("api/v1/rental/HostSubmitComplaintPhoto", formData);
            var result = await response.Content.ReadAsStringAsync();

            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(result);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a GetRentalDetailsDTO from the id and username but posts it to the journey route,
        /// returning the same RentalDetailsDTO shape; null on each failure path.
        /// </summary>
        public async Task<RentalDetailsDTO> GetJourneyDetail(int carRentalRequestId)
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();

                return null;
            }

            var dto = new GetRentalDetailsDTO();
            dto.CarRentalRequestId = carRentalRequestId;
            dto.Username = username;


            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/GetRentalJourneyDetail", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<RentalDetailsDTO>(result);
            }

            Utils.ShowAPIError(result);

            return null;
        }

        /// <summary>
        /// Returns the server's count for the stored user; a 0 result covers both a real count of
        /// zero and every failure path.
        /// </summary>
        public async Task<int> GetGuestTotalAcceptedBooking()
        {
            if (!await _connectivityCheckService.IsHttpsRemoteReachableAsync())
            {
                Utils.ShowNetworkError();

                return default;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                // default for int is 0, the same fallback used offline and on an error status.
                return default;
            }

            var dto = new DTO.Auth.UserDto();
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            var httpContent = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/rental/GetGuestTotalAcceptedBooking", httpContent);
            var result = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // The body must be a bare JSON number for int deserialization to succeed.
                return JsonConvert.DeserializeObject<int>(result);
            }

            Utils.ShowAPIError(result);

            return default;
        }
    }
}
