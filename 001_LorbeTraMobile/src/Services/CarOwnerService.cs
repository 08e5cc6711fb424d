/*
 * Wraps the car-owner endpoints of a backend REST API so that each app action becomes one HTTP
 * request with a plain return value. Nearly every method follows the same path: check HTTPS
 * reachability, read the stored username, build a JSON DTO or multipart form, and post it with a
 * bearer-token client. On success the body is deserialized; on failure the raw body goes to
 * Utils.ShowAPIError. Unreachable, logged-out and error cases all end in an empty list, null,
 * false or 0 rather than a thrown exception. Writes that change the car list or rental requests
 * broadcast a Xamarin.Forms MessagingCenter message, and rental times are converted to UTC before
 * sending and back to device-local time after reading.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.DTO.Payment;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Services
{
    /// <summary>
    /// Holds no state of its own beyond the three injected collaborators. Every method re-reads the
    /// username and asks the factory for a client on each call, so nothing is cached between
    /// requests here.
    /// </summary>
    public class CarOwnerService : ICarOwnerService
    {
        /// <summary>
        /// Queried first in every method. A false result stops the call before any username lookup,
        /// token lookup or request.
        /// </summary>
        private readonly IConnectivityCheckService _connectivityCheckService;
        /// <summary>
        /// Supplies the HttpClient for each request. Every method except VerifyCarOTP uses the
        /// bearer-token variant. The request paths are relative, and HttpClient only accepts those
        /// when the client it returns carries a BaseAddress.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Source of the signed-in username, which the endpoints expect inside the request body or
        /// form rather than taking it from the token. Most methods treat a null or empty value as a
        /// lost session.
        /// </summary>
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        /// <summary>
        /// Dependencies are stored as given, with no null checks, so a missing registration only
        /// fails when a method first touches it.
        /// </summary>
        public CarOwnerService(IConnectivityCheckService connectivityCheckService, IHttpClientFactory httpClientFactory, ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// Returns the owner's cars, or an empty list on any failure. The username is posted as
        /// JSON and the response array is deserialized directly, with no time conversion.
        /// </summary>
        public async Task<List<OwnerCarDTO>> GetOwnerCars()
        {
            // Reachability is tested before anything else, so an unreachable host is reported once
            // through ShowNetworkError and no request is attempted.
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                // An empty list rather than null lets callers bind or iterate the result without a
                // check. The same empty list comes back from every failure path, so it cannot be
                // told apart from an owner who has no cars.
                return new List<OwnerCarDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();

            // A null or empty username is treated as no usable session: Utils.Logout runs and the
            // call ends without contacting the server.
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new List<OwnerCarDTO>();
            }

            // The endpoint identifies the owner from the request body, so the username is wrapped
            // in a UserDto and serialized as JSON.
            UserDto dto = new UserDto()
            {
                Username = username
            };

            // The token-bearing client is requested only after the username check passes, so a
            // logged-out user never triggers a token lookup.
            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // This is a POST rather than a GET because the username travels in the JSON body.
            var response = await httpClient.PostAsync("api/v1/carowner/GetOwnerCars", content);
            // The body is read before the status is checked, so the same text can go either to the
            // deserializer or to ShowAPIError.
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // If the server sends the JSON literal null, DeserializeObject returns null and
                // that null reaches the caller. A body that is not valid JSON makes Json.NET
                // throw, and nothing here catches it.
                return JsonConvert.DeserializeObject<List<OwnerCarDTO>>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return new List<OwnerCarDTO>();
            }
        }

        /// <summary>
        /// Saves a car's booking-hour setting and returns whether the server accepted it. On
        /// success it also broadcasts a car-list refresh.
        /// </summary>
        public async Task<bool> UpdateCarBookingSetting(UpdateCarBookingHourSettingDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            // This mutates the caller's dto. Its Username is overwritten with the stored value
            // whatever it held before.
            dto.Username = await _securityTokenDataStore.GetUsername();

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarBookingSetting", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            // Only a failing status is inspected. On success the response body is read but not
            // interpreted.
            if (response.IsSuccessStatusCode == false)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }

            // Send infers the sender type as CarOwnerService. Only subscriptions made for that
            // type and the "refreshCarList" string are notified, so renaming the string or
            // changing the subscriber's type argument stops the refresh.
            MessagingCenter.Send(this, "refreshCarList");

            return true;
        }

        /// <summary>
        /// Registers a new car for the signed-in owner and returns the server-assigned id, or null
        /// when the network, the server or deserialization step does not produce one.
        /// </summary>
        public async Task<int?> AddNewCar(AddCarDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return null;
            }

            var username = await _securityTokenDataStore.GetUsername();

            // The owner is taken from the session and overrides any OwnerUsername the caller set
            // on the dto.
            dto.OwnerUsername = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/AddNewCar", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {

                // The refresh is broadcast before the id is parsed. Listeners may therefore start
                // reloading even if the deserialization on the next step throws.
                MessagingCenter.Send(this, "refreshCarList");

                // The success body is expected to be a bare JSON integer. For example, a body of
                // 42 yields 42; a body that is an object or text makes Json.NET throw.
                var carId = JsonConvert.DeserializeObject<int>(strResponseContent);
                return carId;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                // Null rather than 0 signals failure, so callers can tell a failed add from any id
                // the server returns.
                return null;
            }
        }

        /// <summary>
        /// Uploads one car document image with its type, car id and optional dates as multipart
        /// form data. The Task carries no result: the outcome shows only as an error message or a
        /// car-list refresh.
        /// </summary>
        public async Task AddCarDocument(AddCarDocumentDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return;
            }

            var username = await _securityTokenDataStore.GetUsername();
            // Unlike the JSON methods that only copy the username into a DTO, this upload stops on
            // an empty username and logs out before reading the photo stream.
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return;
            }

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            // A multipart form is used because the image travels as a file part alongside plain
            // text fields.
            var formData = new MultipartFormDataContent();

            // Wrapping the caller's stream and reading it into a byte array buffers the whole
            // image in memory. StreamContent reads from the stream's current position, so a stream
            // already consumed to its end yields an empty file part.
            StreamContent streamContent = new StreamContent(dto.Photo);
            var documentImg = new ByteArrayContent(await streamContent.ReadAsByteArrayAsync()); // read the content of stream as byte
            documentImg.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");

            // The file name is "doc_photo" plus the local clock to the second plus ".jpg". A time
            // of 14:05:09, for example, ends the 14-digit stamp with 140509, so two documents sent
            // within the same second get the same name.
            formData.Add(documentImg, "Photo", "doc_photo" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
            // The document type goes as the enum's integer value, so a member whose value is 2 is
            // sent as "2" and the server must use the same numbering.
            formData.Add(new StringContent(((int)dto.CarDocumentType).ToString() ?? ""), "CarDocumentType");
            formData.Add(new StringContent((dto.CarId).ToString() ?? ""), "CarId");
            // Optional dates are left out of the form when unset rather than sent empty. Set ones
            // are formatted as yyyy-MM-dd with no time or zone, so no UTC conversion applies here,
            // unlike the rental availability methods.
            if (dto.DocumentDate.HasValue)
                formData.Add(new StringContent((dto.DocumentDate.Value.ToString("yyyy-MM-dd")) ?? ""), "DocumentDate");
            if (dto.ExpiredDate.HasValue)
                formData.Add(new StringContent((dto.ExpiredDate.Value.ToString("yyyy-MM-dd")) ?? ""), "ExpiredDate");
            // The session username is sent as CarOwnerUsername; the dto has no part in choosing
            // the owner.
            formData.Add(new StringContent(username ?? ""), "CarOwnerUsername");

            // Both outcomes end the method without a return value. A failure calls ShowAPIError,
            // and a success broadcasts "refreshCarList".
            var response = await httpClient.PostAsync("api/v1/carowner/UploadCarDocument", formData);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(strResponseContent);
            }
            else
            {
                MessagingCenter.Send(this, "refreshCarList");
            }
        }

        /// <summary>
        /// Uploads one car photo with its car id and photo type as multipart form data. It follows
        /// the same session, buffering and outcome rules as AddCarDocument.
        /// </summary>
        public async Task AddCarPhoto(AddCarPhotoDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return;
            }

            var username = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return;
            }

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            var formData = new MultipartFormDataContent();
            StreamContent streamContent = new StreamContent(dto.Photo);
            // The caller's photo stream is read fully into memory from its current position before
            // the request is built.
            var photo = new ByteArrayContent(await streamContent.ReadAsByteArrayAsync()); // read the content of stream as byte
            photo.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");

            // A fresh Guid names each photo file, so repeated uploads never share a name, unlike
            // the timestamp names used for documents and bank statements.
            formData.Add(photo, "Photo", Guid.NewGuid().ToString() + ".jpg");
            formData.Add(new StringContent((dto.CarId).ToString() ?? ""), "CarId");
            formData.Add(new StringContent(username ?? ""), "CarOwnerUsername");
            // The photo type is sent as its integer enum value, in the same way as CarDocumentType
            // in AddCarDocument.
            formData.Add(new StringContent(((int)dto.CarPhotoType).ToString() ?? ""), "CarPhotoType");

            var response = await httpClient.PostAsync("api/v1/carowner/UploadCarPhoto", formData);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            // On success the car list refresh is broadcast; on failure only the error message
            // appears, and the Task completes normally either way.
            if (response.IsSuccessStatusCode)
            {
                MessagingCenter.Send(this, "refreshCarList");
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
            }
        }

        /// <summary>
        /// Posts a review-status change for a car and returns whether the HTTP status was a
        /// success. No refresh message is broadcast.
        /// </summary>
        public async Task<bool> UpdateCarReviewStatus(UpdateCarReviewStatusDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            // The session username overwrites the dto's Username before serialization.
            dto.Username = await _securityTokenDataStore.GetUsername();

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarReviewStatus", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode == false)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
            // True reflects the HTTP status alone; the response body is not parsed for any further
            // meaning.
            return true;
        }

        /// <summary>
        /// Marks a car as active by posting an ActiveCarDTO built from the given id. It returns
        /// false after showing a network or API error.
        /// </summary>
        public async Task<bool> ActiveCarStatus(int carId)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            // This is the same DTO type that RemoveCar takes, here carrying only the car id and
            // the session username.
            ActiveCarDTO dto = new ActiveCarDTO() { CarId = carId };
            dto.CarOwnerUsername = await _securityTokenDataStore.GetUsername();

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/ActiveCarStatus", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode == false)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
            // No message is broadcast on success in this method, unlike UpdateCarRentStatus and
            // RemoveCar.
            return true;
        }

        /// <summary>
        /// Sends a car OTP for verification and broadcasts a car-list refresh when the server
        /// accepts it.
        /// </summary>
        public async Task<bool> VerifyCarOTP(VerifyCarOTPDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            // The session username overwrites dto.Username before the OTP is posted.
            dto.Username = await _securityTokenDataStore.GetUsername();

            // This is the only request built on GetHttpClient(), which is called without await,
            // instead of the bearer-token client used by every other method.
            var httpClient = _httpClientFactory.GetHttpClient();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/VerifyCarOTP", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                MessagingCenter.Send(this, "refreshCarList");
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

        /// <summary>
        /// Posts a car's rental availability window after converting every date and time field that
        /// is set from device-local time to UTC.
        /// </summary>
        public async Task<bool> UpdateCarRentalAvailability(UpdateCarRentalAvailabilityDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            // The owner is taken from the session, replacing any CarOwnerUsername on the dto.
            dto.CarOwnerUsername = await _securityTokenDataStore.GetUsername();
            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            // convert to UTC time before send 
            if (dto.AvailableStartDate.HasValue)
            {
                // SpecifyKind first forces the value to count as device-local, whatever kind it
                // arrived with. Without it, a value already marked Utc would pass through
                // ToUniversalTime unchanged. On a device at UTC+8, a local 09:00 becomes 01:00
                // UTC.
                dto.AvailableStartDate = DateTime.SpecifyKind(dto.AvailableStartDate.Value, DateTimeKind.Local);
                dto.AvailableStartDate = dto.AvailableStartDate.Value.ToUniversalTime();
            }

            // Each nullable field is converted only when set, so unset fields stay null and are
            // serialized as null.
            if (dto.AvailableEndDate.HasValue)
            {
                dto.AvailableEndDate = DateTime.SpecifyKind(dto.AvailableEndDate.Value, DateTimeKind.Local);
                dto.AvailableEndDate = dto.AvailableEndDate.Value.ToUniversalTime();
            }

            // Time-of-day fields are full DateTime values and shift together with their date part.
            // On a UTC+8 device a start time of 06:00 becomes 22:00 of the previous day, so the
            // server sees a different date on it.
            if (dto.AvailableStartTime.HasValue)
            {
                dto.AvailableStartTime = DateTime.SpecifyKind(dto.AvailableStartTime.Value, DateTimeKind.Local);
                dto.AvailableStartTime = dto.AvailableStartTime.Value.ToUniversalTime();
            }

            if (dto.AvailableEndTime.HasValue)
            {
                dto.AvailableEndTime = DateTime.SpecifyKind(dto.AvailableEndTime.Value, DateTimeKind.Local);
                dto.AvailableEndTime = dto.AvailableEndTime.Value.ToUniversalTime();
            }


            // Serialization happens after conversion, and the dto is changed in place. The
            // caller's object therefore holds UTC values afterwards, and passing the same dto
            // again would shift every set field a second time.
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarRentalAvailability", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode == false)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Posts a blocked date and time range for a car, converting all four block fields from
        /// device-local time to UTC first.
        /// </summary>
        public async Task<bool> UpdateCarRentalBlockDate(UpdateCarRentalAvailabilityDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            dto.CarOwnerUsername = await _securityTokenDataStore.GetUsername();
            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            // convert to UTC time before send 
            dto.BlockStartDate = DateTime.SpecifyKind(dto.BlockStartDate, DateTimeKind.Local);
            // The block fields are not nullable, so each is converted unconditionally. A local
            // 09:00 on a UTC+8 device goes out as 01:00 UTC.
            dto.BlockStartDate = dto.BlockStartDate.ToUniversalTime();

            // The end date is converted in the same two steps. Like the availability method, this
            // rewrites the caller's dto, so reusing it afterwards means reusing UTC values.
            dto.BlockEndDate = DateTime.SpecifyKind(dto.BlockEndDate, DateTimeKind.Local);
            dto.BlockEndDate = dto.BlockEndDate.ToUniversalTime();

            // Block times carry a date part too, so a local 03:00 on a UTC+8 device goes out as
            // 19:00 of the previous day.
            dto.BlockStartTime = DateTime.SpecifyKind(dto.BlockStartTime, DateTimeKind.Local);
            dto.BlockStartTime = dto.BlockStartTime.ToUniversalTime();

            dto.BlockEndTime = DateTime.SpecifyKind(dto.BlockEndTime, DateTimeKind.Local);
            dto.BlockEndTime = dto.BlockEndTime.ToUniversalTime();

            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarRentalBlockDate", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode == false)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Asks the server to delete a block. Unlike UpdateCarRentalBlockDate, no time conversion
        /// is done, so the block values are posted exactly as the caller's dto holds them.
        /// </summary>
        public async Task<bool> RemoveCarRentalBlockDate(UpdateCarRentalAvailabilityDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return false;
            }

            // Only the owner username is filled in here; every other field comes from the caller
            // unchanged.
            dto.CarOwnerUsername = await _securityTokenDataStore.GetUsername();
            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/RemoveCarRentalBlockDate", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode == false)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes a car's rent status and broadcasts a car-list refresh on success.
        /// </summary>
        public async Task<bool> UpdateCarRentStatus(int carId, CarRentStatus status)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            // The DTO is built fresh here rather than taken from the caller, so only these three
            // fields are sent.
            UpdateCarRentStatusDTO dto = new UpdateCarRentStatusDTO();
            dto.CarOwnerUsername = username;
            // With Json.NET's default settings the enum is written as its number, so the server
            // must share the CarRentStatus numbering.
            dto.CarRentStatus = status;
            dto.CarId = carId;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarRentStatus", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }

            MessagingCenter.Send(this, "refreshCarList");

            return true;
        }

        /// <summary>
        /// Fetches the owner's rental jobs filtered by request status and converts their times to
        /// device-local time. It returns an empty list on any failure.
        /// </summary>
        public async Task<List<RentalJobDTO>> GetAllRentalJob(CarRentalRequestStatus status)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return new List<RentalJobDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new List<RentalJobDTO>();
            }

            CarOwnerGetJobDTO dto = new CarOwnerGetJobDTO();
            dto.CarOwnerUsername = username;
            // The status filter goes in the body next to the username; the server applies the
            // filtering.
            dto.CarRentalRequestStatus = status;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetAllRentalJob", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The whole array is deserialized first and then adjusted in place, so the
                // returned objects are the same ones that were converted.
                var jobList = JsonConvert.DeserializeObject<List<RentalJobDTO>>(strResponseContent);
                
                // after get back from API , convert time from UTC to local time
                foreach (var job in jobList)
                {
                    // SpecifyKind(Utc) relabels the value without shifting it, so ToLocalTime then
                    // adds the device offset. For example, 01:00 becomes 09:00 on a UTC+8 device.
                    job.StartTime = DateTime.SpecifyKind(job.StartTime, DateTimeKind.Utc).ToLocalTime();
                    job.EndTime = DateTime.SpecifyKind(job.EndTime, DateTimeKind.Utc).ToLocalTime();
                    // BookingMadeTime gets the same treatment, so all three job times share the
                    // device's zone and can be compared directly.
                    job.BookingMadeTime = DateTime.SpecifyKind(job.BookingMadeTime, DateTimeKind.Utc).ToLocalTime();
                }
                return jobList;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return new List<RentalJobDTO>();
            }
        }

        /// <summary>
        /// Lists the owner's saved locations. The username is posted as JSON and the response is
        /// deserialized with no further processing.
        /// </summary>
        public async Task<List<LocationDTO>> GetCarOwnerLocation()
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return new List<LocationDTO>();
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new List<LocationDTO>();
            }

            UserDto dto = new UserDto()
            {
                Username = username
            };

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetCarOwnerLocation", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // Location data has no time fields handled here, so the deserialized list is
                // returned as is.
                return JsonConvert.DeserializeObject<List<LocationDTO>>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return new List<LocationDTO>();
            }
        }

        /// <summary>
        /// Saves a new owner location and returns the server's integer reply, or 0 after a network,
        /// session or API failure.
        /// </summary>
        public async Task<int> AddCarOwnerLocation(LocationDTO loc)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                // 0 is the failure value on every path, so a reply of 0 from the server cannot be
                // told apart from a failure.
                return 0;
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return 0;
            }

            // The location is nested inside a wrapper with the username, so the JSON body holds an
            // object with a Location property rather than the bare location.
            AddOwnerLocationDTO dto = new AddOwnerLocationDTO()
            {
                Username = username,
                Location = loc
            };

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/AddCarOwnerLocation", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The success body is expected to be a bare JSON integer; a body of 7, for
                // example, yields 7.
                return JsonConvert.DeserializeObject<int>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return 0;
            }
        }

        /// <summary>
        /// Updates an existing owner location. The body has the same shape as in
        /// AddCarOwnerLocation, and only the endpoint path differs.
        /// </summary>
        public async Task<int> UpdateCarOwnerLocation(LocationDTO loc)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            AddOwnerLocationDTO dto = new AddOwnerLocationDTO()
            {
                Username = username,
                Location = loc
            };

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarOwnerLocation", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // As in the add method, the reply is a bare integer and 0 also marks failure.
                return JsonConvert.DeserializeObject<int>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return 0;
            }
        }

        /// <summary>
        /// Sends the owner's answer to a rental request. This endpoint lives under the rental path
        /// rather than the carowner path.
        /// </summary>
        public async Task<bool> OwnerResponseCarRentalRequest(ResponseCarRentalDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            // The session username replaces dto.Username, so the answer is always posted as the
            // signed-in owner.
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // This is the only call in this class that targets api/v1/rental.
            var response = await httpClient.PostAsync("api/v1/rental/OwnerResponseCarRentalRequest", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // This broadcasts "refreshRentalRequest" instead of the car-list message, so only
                // listeners for that string react.
                MessagingCenter.Send(this, "refreshRentalRequest");
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

        /// <summary>
        /// Uploads the owner's bank details with a bank statement image as multipart form data, and
        /// returns whether the server accepted them.
        /// </summary>
        public async Task<bool> AddWithdrwalInfo(AddWithdrawalInfoDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            var formData = new MultipartFormDataContent();

            StreamContent streamContent = new StreamContent(dto.Photo);
            // The statement image is buffered fully from the stream's current position, as in the
            // car uploads.
            var bankStatementImg = new ByteArrayContent(await streamContent.ReadAsByteArrayAsync()); // read the content of stream as byte
            bankStatementImg.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");

            // The name is "bank_statement_photo" plus a local timestamp to the second, so two
            // uploads in the same second share a name.
            formData.Add(bankStatementImg, "Photo", "bank_statement_photo" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
            // Each text value becomes its own form part, named BeneficiaryName, Username, BankName
            // and AccountNumber.
            formData.Add(new StringContent((dto.BeneficiaryName).ToString() ?? ""), "BeneficiaryName");
            formData.Add(new StringContent(username ?? ""), "Username");
            formData.Add(new StringContent((dto.BankName).ToString() ?? ""), "BankName");
            formData.Add(new StringContent((dto.AccountNumber).ToString() ?? ""), "AccountNumber");

            var response = await httpClient.PostAsync("api/v1/carowner/AddWithdrawalInfo", formData);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            // No refresh message is sent on success; a caller that shows withdrawal info has to
            // fetch it again.
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

        /// <summary>
        /// Fetches the owner's stored withdrawal details and returns null on any failure or when
        /// the server body is the JSON null.
        /// </summary>
        public async Task<WithdrawalInfoDTO> GetWithdrawalInfo()
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            UserDto dto = new UserDto()
            {
                Username = username
            };

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetWithdrawalInfo", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // This is deserialized straight into the DTO with no time fields adjusted.
                return JsonConvert.DeserializeObject<WithdrawalInfoDTO>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }
        }

        /// <summary>
        /// Submits a withdrawal request as JSON and returns whether the HTTP status was a success.
        /// </summary>
        public async Task<bool> SubmitWithdrwalRequest(AddWithdrawalRequestDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            // The session username overwrites dto.Username before serialization.
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // The endpoint path is SubmitWithdrawalRequest, spelled differently from this method's
            // name.
            var response = await httpClient.PostAsync("api/v1/carowner/SubmitWithdrawalRequest", content);

            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

        /// <summary>
        /// Fetches the owner's wallet with its transaction history and converts each transaction
        /// time to device-local time. On failure it returns a new empty wallet instead of null.
        /// </summary>
        public async Task<CarOwnerWalletDTO> GetCarOwnerwalletTransactions()
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return new CarOwnerWalletDTO();
            }

            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return new CarOwnerWalletDTO();
            }

            UserDto dto = new UserDto()
            {
                Username = username
            };


            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // The wallet comes from the GetTransactionHistory endpoint; the method name and the
            // path differ.
            var response = await httpClient.PostAsync("api/v1/carowner/GetTransactionHistory", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var wallet = JsonConvert.DeserializeObject<CarOwnerWalletDTO>(strResponseContent);
                
                // convert to user current time zone 
                foreach (var trans in wallet.WalletTransactions)
                {
                    // Each TransactAt is relabelled as UTC and then shifted, so 16:30 becomes
                    // 00:30 of the next day on a UTC+8 device.
                    trans.TransactAt = DateTime.SpecifyKind(trans.TransactAt, DateTimeKind.Utc).ToLocalTime();
                }
                
                return wallet;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return new CarOwnerWalletDTO();
            }
        }

        /// <summary>
        /// Fetches one rental earning by id with a GET and converts its rental period to local
        /// time. It returns null on failure.
        /// </summary>
        public async Task<RentalEarningDTO> GetTransactionDetailById(int id)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
            {
                Utils.ShowNetworkError();
                return null;
            }

            // The username is checked only to decide whether to proceed; it is not sent, and the
            // bearer token identifies the caller.
            var username = await _securityTokenDataStore.GetUsername();

            if (string.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            // The id goes in the query string, so 15, for example, produces "?id=15"; there is no
            // request body.
            var response = await httpClient.GetAsync($"api/v1/carowner/GetTransactionDetailById?id={id}");
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var detail = JsonConvert.DeserializeObject<RentalEarningDTO>(strResponseContent);

                // The check covers a JSON null body, which Json.NET turns into null; without it
                // the conversions below would throw.
                if (detail != null)
                {
                    // after get back from API , convert time from UTC to local time
                    detail.CarRentFrom = DateTime.SpecifyKind(detail.CarRentFrom, DateTimeKind.Utc).ToLocalTime();
                    // CarRentTo is converted like CarRentFrom, keeping both ends of the period in
                    // the same zone.
                    detail.CarRentTo = DateTime.SpecifyKind(detail.CarRentTo, DateTimeKind.Utc).ToLocalTime();
                }
                return detail;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }
        }

        /// <summary>
        /// Fetches one set of withdrawal details by id with a GET. Like GetWithdrawalInfo, it
        /// returns null on failure and does no time conversion.
        /// </summary>
        public async Task<WithdrawalInfoDTO> GetWithdrawalInfoById(int id)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            // The id goes in the query string; the session username is only checked, not sent.
            var response = await httpClient.GetAsync($"api/v1/carowner/GetWithdrawalInfoById?id={id}");
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<WithdrawalInfoDTO>(strResponseContent );
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }
        }

        /// <summary>
        /// Sets the rental price for a car and broadcasts a car-list refresh when the server
        /// accepts it.
        /// </summary>
        public async Task<bool> UpdateCarRentalPrice(int carId, decimal selectedAmount)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            CarRentalPriceDTO dto = new CarRentalPriceDTO();
            dto.CarId = carId;
            dto.Username = username;
            // The decimal is serialized as a JSON number, so 120.50 goes out as 120.50 with no
            // currency or rounding applied here.
            dto.SelectedRentalPrice = selectedAmount;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/UpdateCarRentalPrice", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                MessagingCenter.Send(this, "refreshCarList");
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

        /// <summary>
        /// Asks the server for a car's allowed rental price range and returns it in the same DTO
        /// type that UpdateCarRentalPrice sends. It returns null on failure.
        /// </summary>
        public async Task<CarRentalPriceDTO> GetCarRentalPriceRange(int carId)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            // Only CarId and Username are set on the request; SelectedRentalPrice is left at
            // whatever the DTO defaults to.
            CarRentalPriceDTO dto = new CarRentalPriceDTO();
            dto.CarId = carId;
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetCarRentalPriceRange", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<CarRentalPriceDTO>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }
        }

        /// <summary>
        /// Fetches a car's availability settings and future bookings, then converts every time it
        /// handles from UTC to device-local time. It returns null on failure.
        /// </summary>
        public async Task<CarAvailabilityDateDTO> GetCarAvailabilityDate(int carId)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            GetCarAvailabilityDTO dto = new GetCarAvailabilityDTO();
            dto.CarId = carId;
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetCarAvailabilityDate", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // after get back from API , convert time from UTC to local time
                var availability = JsonConvert.DeserializeObject<CarAvailabilityDateDTO>(strResponseContent);

                // Each nullable field is converted only when present, so unset values stay null
                // instead of becoming a shifted default DateTime.
                if (availability.AvailableTimeFrom.HasValue)
                    availability.AvailableTimeFrom = DateTime.SpecifyKind(availability.AvailableTimeFrom.Value, DateTimeKind.Utc).ToLocalTime(); 
                
                if (availability.AvailableTimeTo.HasValue)
                    availability.AvailableTimeTo = DateTime.SpecifyKind(availability.AvailableTimeTo.Value, DateTimeKind.Utc).ToLocalTime();

                if (availability.AvailableDateFrom.HasValue)
                    availability.AvailableDateFrom = DateTime.SpecifyKind(availability.AvailableDateFrom.Value, DateTimeKind.Utc).ToLocalTime();

                if (availability.AvailableDateTo.HasValue)
                    availability.AvailableDateTo = DateTime.SpecifyKind(availability.AvailableDateTo.Value, DateTimeKind.Utc).ToLocalTime();

                // The recurring times are full DateTime values, so their date part moves too. A
                // value of 20:00 on a UTC+8 device becomes 04:00 of the next day.
                if (availability.AvailableRecurringTimeFrom.HasValue)
                    availability.AvailableRecurringTimeFrom = DateTime.SpecifyKind(availability.AvailableRecurringTimeFrom.Value, DateTimeKind.Utc).ToLocalTime();

                if (availability.AvailableReccuringTimeTo.HasValue)
                    availability.AvailableReccuringTimeTo = DateTime.SpecifyKind(availability.AvailableReccuringTimeTo.Value, DateTimeKind.Utc).ToLocalTime();


                // Future bookings are converted in place so they line up with the availability
                // times above.
                foreach (var future in availability.FutureBookings)
                {
                    future.StartTime = DateTime.SpecifyKind(future.StartTime, DateTimeKind.Utc).ToLocalTime();
                    future.EndTime = DateTime.SpecifyKind(future.EndTime, DateTimeKind.Utc).ToLocalTime();
                }

                // The returned object is the deserialized DTO, mutated in place.
                return availability;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }
        }

        /// <summary>
        /// Fetches the block settings for a car. It converts the recurring times, the future
        /// bookings and every block range to local time, and returns AvailableTimeFrom/To and
        /// AvailableDateFrom/To exactly as received.
        /// </summary>
        public async Task<CarAvailabilityDateDTO> GetCarBlockDate(int carId)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            GetCarAvailabilityDTO dto = new GetCarAvailabilityDTO();
            dto.CarId = carId;
            dto.Username = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetCarBlockDate", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // after get back from API , convert time from UTC to local time
                var availability = JsonConvert.DeserializeObject<CarAvailabilityDateDTO>(strResponseContent);

                // Only the recurring pair of availability fields is converted in this method.
                if (availability.AvailableRecurringTimeFrom.HasValue)
                    availability.AvailableRecurringTimeFrom = DateTime.SpecifyKind(availability.AvailableRecurringTimeFrom.Value, DateTimeKind.Utc).ToLocalTime();

                if (availability.AvailableReccuringTimeTo.HasValue)
                    availability.AvailableReccuringTimeTo = DateTime.SpecifyKind(availability.AvailableReccuringTimeTo.Value, DateTimeKind.Utc).ToLocalTime();

                foreach (var future in availability.FutureBookings)
                {
                    future.StartTime = DateTime.SpecifyKind(future.StartTime, DateTimeKind.Utc).ToLocalTime();
                    future.EndTime = DateTime.SpecifyKind(future.EndTime, DateTimeKind.Utc).ToLocalTime();
                }

                // Block ranges mirror UpdateCarRentalBlockDate. A block sent from a UTC+8 device
                // as local 09:00 goes out as 01:00, and a returned 01:00 is shown here as 09:00
                // again.
                foreach (var blockTime in availability.BlockDateTimes)
                {
                    blockTime.BlockStartDate = DateTime.SpecifyKind(blockTime.BlockStartDate, DateTimeKind.Utc).ToLocalTime();
                    blockTime.BlockEndDate = DateTime.SpecifyKind(blockTime.BlockEndDate, DateTimeKind.Utc).ToLocalTime();
                    blockTime.BlockStartTime = DateTime.SpecifyKind(blockTime.BlockStartTime, DateTimeKind.Utc).ToLocalTime();
                    blockTime.BlockEndTime = DateTime.SpecifyKind(blockTime.BlockEndTime, DateTimeKind.Utc).ToLocalTime();
                }

                return availability;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }
        }

        /// <summary>
        /// Fetches the owner's credit balance as a decimal. It returns 0 on failure, which cannot
        /// be told apart from an actual zero balance.
        /// </summary>
        public async Task<decimal> GetCreditBalance()
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            UserDto dto = new UserDto()
            {
                Username = username
            };

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetOwnerCreditBalance", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // The success body is expected to be a bare JSON number; a body of 125.50, for
                // example, yields 125.50m.
                return JsonConvert.DeserializeObject<decimal>(strResponseContent);
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return 0;
            }

        }

        /// <summary>
        /// Fetches one withdrawal request by id and converts its processing time to local time when
        /// present. It returns null on failure.
        /// </summary>
        public async Task<CarOwnerWithdrawalRequestDTO> GetWithdrawalRequestById(int id)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            UserDto dto = new UserDto()
            {
                Username = username
            };

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // The request is a GET with the id in the query string; the username check above only
            // decides whether to proceed.
            var response = await httpClient.GetAsync($"api/v1/carowner/GetWithdrawalRequestById?id={id}");
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                var detail = JsonConvert.DeserializeObject<CarOwnerWithdrawalRequestDTO>(strResponseContent);

                // This guards against a JSON null body before the optional timestamp is touched.
                if (detail != null)
                {
                    // ProccessedAt is converted only when set, so a request without a processing
                    // time keeps null.
                    if (detail.ProccessedAt.HasValue)
                    {
                        detail.ProccessedAt = DateTime.SpecifyKind(detail.ProccessedAt.Value, DateTimeKind.Utc).ToLocalTime();
                    }
                }
                return detail;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return null;
            }

        }

        /// <summary>
        /// Asks the server to issue an OTP for a car and returns true when the request succeeds.
        /// VerifyCarOTP is the method that posts a code back.
        /// </summary>
        public async Task<bool> GetCarOTP(int carId)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            GetCarOTPDTO dto = new GetCarOTPDTO();
            dto.Username = username;
            dto.CarId = carId;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/GetCarOTP", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            // The success body is not read, so nothing from the server's reply reaches the caller
            // beyond true.
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

        /// <summary>
        /// Removes a car using the caller's ActiveCarDTO with the owner filled in from the session,
        /// and broadcasts a car-list refresh on success.
        /// </summary>
        public async Task<bool> RemoveCar(ActiveCarDTO dto)
        {
            bool isReachable = await _connectivityCheckService.IsHttpsRemoteReachableAsync();

            if (!isReachable)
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

            // The session username overrides any CarOwnerUsername the caller set.
            dto.CarOwnerUsername = username;

            var httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();
            string json = JsonConvert.SerializeObject(dto);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync("api/v1/carowner/RemoveCar", content);
            var strResponseContent = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // As with the other car-list changes, the refresh is sent only after a successful
                // status.
                MessagingCenter.Send(this, "refreshCarList");
                return true;
            }
            else
            {
                Utils.ShowAPIError(strResponseContent);
                return false;
            }
        }

    }
}
