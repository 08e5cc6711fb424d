/*
 * Wraps the user-account endpoints of the remote API for the mobile client. Each public method
 * first checks HTTPS reachability, then builds a request DTO, posts it as JSON (or as multipart
 * form data for images) to a path under api/v1/user, and turns the response into a DTO, true, or
 * null/false. Session state lives in the security token data store: Login (for phone-verified
 * accounts) and VerifyOTP write the token, username, referral code and profile picture, and most
 * other calls read the username back and stop when it is empty. Calls made through
 * GetHttpClientWithAuthorizationBearerTokenAsync rely on a token saved earlier by one of those two
 * methods. Errors reach the user through Utils.ShowNetworkError and Utils.ShowAPIError, while
 * callers see only null or false.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using LorbeTra.Mobile.Abstractions.Core;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.Services
{
    /// <summary>
    /// Implements IAuthService. It has no state of its own beyond the three injected collaborators,
    /// so concurrent calls only interact through the shared token data store.
    /// </summary>
    public class AuthService : IAuthService
    {
        /// <summary>
        /// Consulted at the start of every method. A false result short-circuits before any DTO is
        /// built or any request is sent.
        /// </summary>
        private readonly IConnectivityCheckService _connectivityCheckService;
        /// <summary>
        /// Supplies two kinds of client: GetHttpClient for calls made before a session exists
        /// (login, registration, OTP, password reset) and the async bearer-token variant for calls
        /// that need the stored token.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Shared session store. Login and VerifyOTP write to it. Most of the other methods read
        /// the username from it instead of taking one as a parameter.
        /// </summary>
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        /// <summary>
        /// Only stores the dependencies, with no null checks, so a missing dependency surfaces as a
        /// NullReferenceException on the first call that uses it.
        /// </summary>
        public AuthService(IConnectivityCheckService connectivityCheckService,
                           IHttpClientFactory httpClientFactory,
                           ISecurityTokenDataStore securityTokenDataStore)
        {
            _connectivityCheckService = connectivityCheckService;
            _httpClientFactory = httpClientFactory;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// Returns the server's document submission status for the stored user. It returns null in
        /// three cases: no connectivity, no stored username (after calling Utils.Logout), or a
        /// non-success HTTP status (after showing the API error).
        /// </summary>
        public async Task<DocumentSubmissionStatusDTO> GetDocumentVerificationStatus()
        {
            // PostAsync is never attempted while the reachability check fails, so the network
            // error dialog is the only feedback in that case.
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return null;
            }
            // The username saved by Login or VerifyOTP is the only identity sent in the body. The
            // bearer token goes separately in the header.
            string username = await _securityTokenDataStore.GetUsername();

            // An empty or null username is treated as a lost session, so Utils.Logout runs before
            // returning.
            if (String.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return null;
            }

            UserDto dto = new UserDto();
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            // The path is relative, so it resolves against whatever base address the factory's
            // client carries.
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/GetDocumentSubmissionStatus", content);

            // The body is read once before the status check, so the same string serves both
            // deserialization on success and the error text on failure.
            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {

                // Deserialization returns null for a body of "null", so callers can get null even
                // on HTTP success.
                return JsonConvert.DeserializeObject<DocumentSubmissionStatusDTO>(responseContent);
            }

            Utils.ShowAPIError(responseContent);
            return null;
        }

        /// <summary>
        /// Fetches the stored user's profile and converts its date of birth to local time. A
        /// missing username returns null quietly here, without calling Utils.Logout.
        /// </summary>
        public async Task<UserProfileDTO> GetUserProfile()
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return null;
            }
            string username = await _securityTokenDataStore.GetUsername();

            if (String.IsNullOrEmpty(username))
            {
                return null;
            }

            UserDto dto = new UserDto();
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/GetUserProfile", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var data = JsonConvert.DeserializeObject<UserProfileDTO>(responseContent);
                // DOB is nullable, so both the DTO and the date are checked before the cast on the
                // next line.
                if (data != null && data.DOB != null)
                {
                    // The server value is relabelled as UTC without shifting it, then converted to
                    // device time. For example, 00:00 marked UTC becomes 08:00 the same day at
                    // UTC+8, and 19:00 on the previous day at UTC-5.
                    data.DOB = DateTime.SpecifyKind((DateTime)data.DOB, DateTimeKind.Utc).ToLocalTime();
                }
                return data;
            }

            Utils.ShowAPIError(responseContent);
            return null;
        }

        /// <summary>
        /// Signs in with the plain client, because no token exists yet. A failed HTTP status
        /// returns null without showing an API error, so the caller has to report a bad login
        /// itself.
        /// </summary>
        public async Task<AuthUserDTO> Login(string username, string password)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return null;
            }

            // The username and password typed by the user go into the body as-is. The returned
            // username is stored from this DTO, not from the response.
            SignInDTO dto = new SignInDTO();
            dto.Username = username;
            dto.Password = password;

            HttpClient httpClient = _httpClientFactory.GetHttpClient();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/Login", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // Deserialized without a null check, so the property access below relies on the
                // server returning an object.
                AuthUserDTO authUserDTO = JsonConvert.DeserializeObject<AuthUserDTO>(responseContent);

                // Session data is persisted only for phone-verified accounts. An unverified
                // account still gets a non-null DTO with IsPhoneVerified false, which lets the
                // caller tell it apart from a failed login (null).
                if (authUserDTO.IsPhoneVerified)
                {
                    // The token is saved first so that later bearer-token clients pick it up. The
                    // username, referral code and picture URL complete the session record read
                    // elsewhere.
                    await _securityTokenDataStore.SaveSecurityTokenAsync(authUserDTO.Token);
                    await _securityTokenDataStore.SaveUsername(dto.Username);
                    await _securityTokenDataStore.SaveReferralCode(authUserDTO.ReferralCode);
                    await _securityTokenDataStore.SaveProfilePicture(authUserDTO.ProfilePictureUrl);
                }
                return authUserDTO;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an account from the caller's DTO, sent unchanged with the plain client. Unlike
        /// the other methods, any exception is swallowed and returns null.
        /// </summary>
        public async Task<AuthUserDTO> RegisterNewAccount(RegisterAccDTO dto)
        {
            try
            {
                if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
                {
                    Utils.ShowNetworkError();
                    return null;
                }

                HttpClient httpClient = _httpClientFactory.GetHttpClient();

                StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/registerNewAccount", content);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    // The account data is returned but nothing is stored. A session only begins
                    // after VerifyOTP or a verified Login.
                    return JsonConvert.DeserializeObject<AuthUserDTO>(responseContent);
                }

                Utils.ShowAPIError(responseContent);
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the server to send the sign-up OTP again for the given username. It returns true
        /// only on a success status.
        /// </summary>
        public async Task<bool> ResendOTP(string username)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            UserDto dto = new UserDto();
            dto.Username = username;

            // This uses the bearer-token client even though the flow runs before verification, so
            // the header carries whatever token is stored at that moment.
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/ResendOTP", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(responseContent);
            return false;
        }

        /// <summary>
        /// Confirms a sign-up OTP and, on success, starts the session in the same way as a verified
        /// Login.
        /// </summary>
        public async Task<AuthUserDTO> VerifyOTP(VerifyOTPDTO dto)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return null;
            }

            HttpClient httpClient = _httpClientFactory.GetHttpClient();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/VerifyOTP", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // Deserialized without a null check, so the token and other fields are read
                // directly from the server's object.
                AuthUserDTO authUserDTO = JsonConvert.DeserializeObject<AuthUserDTO>(responseContent);

                await _securityTokenDataStore.SaveSecurityTokenAsync(authUserDTO.Token);
                // The phone number from the request is stored as the username, so later calls that
                // read GetUsername send the phone number as Username.
                await _securityTokenDataStore.SaveUsername(dto.PhoneNumber);
                await _securityTokenDataStore.SaveReferralCode(authUserDTO.ReferralCode);
                await _securityTokenDataStore.SaveProfilePicture(authUserDTO.ProfilePictureUrl);
                return authUserDTO;
            }

            Utils.ShowAPIError(responseContent);
            return null;
        }

        /// <summary>
        /// Posts to the same VerifyOTP endpoint as VerifyOTP but writes nothing to the data store,
        /// so a password-reset check does not log the user in.
        /// </summary>
        public async Task<AuthUserDTO> VerifyResetPasswordOTP(VerifyOTPDTO dto)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return null;
            }

            HttpClient httpClient = _httpClientFactory.GetHttpClient();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/VerifyOTP", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<AuthUserDTO>(responseContent);
            }

            Utils.ShowAPIError(responseContent);
            return null;
        }

        /// <summary>
        /// Sends personal details for the stored user and returns true on a success status.
        /// </summary>
        public async Task<bool> SubmitPersonalDetail(SubmitPersonalDetailDTO dto)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username = await _securityTokenDataStore.GetUsername();

            if (String.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            // This overwrites the caller's DTO in place, so any Username the caller set is
            // replaced by the stored one and the change stays visible after the call.
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitPersonalDetail", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(responseContent);
            return false;
        }

        /// <summary>
        /// Sends licence information for the stored user. The flow matches SubmitPersonalDetail,
        /// including overwriting dto.Username before serialization.
        /// </summary>
        public async Task<bool> UpdateLicenseInfo(UpdateLicenseDTO dto)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username = await _securityTokenDataStore.GetUsername();

            if (String.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/UpdateLicenseInfo", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(responseContent);
            return false;
        }

        /// <summary>
        /// Uploads each KYC image as its own multipart request, in a fixed order: IC/passport front
        /// and back, licence front and back, the two selfies with documents, then the plain selfie.
        /// A null stream is skipped. The first failed upload shows the API error and returns false,
        /// leaving any earlier uploads already accepted by the server. If every stream is null, no
        /// request is sent and the result is true.
        /// </summary>
        public async Task<bool> SubmitKYCDocument(SubmitKYCDocumentDTO dto)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username = await _securityTokenDataStore.GetUsername();

            if (String.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            // One client is fetched and reused for up to seven sequential posts. The posts never
            // overlap because each is awaited before the next block runs.
            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            // Each block builds a fresh MultipartFormDataContent, because the content of one
            // request is not reused for the next.
            if (dto.ICPassportFront != null)
            {
                var formData = new MultipartFormDataContent();
                // The whole stream is read into memory, starting at its current position, before
                // the request is built. A stream already read to the end yields an empty photo.
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.ICPassportFront).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                // The file name is the photo index plus a 14-digit local timestamp from year down
                // to seconds, e.g. photo1 followed by 14 digits and .jpg, 24 characters in all.
                formData.Add(fileContent, "Photo", "photo1" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                // The enum is sent by member name (ToString), so the server receives text such as
                // IcPassportFront rather than a number.
                formData.Add(new StringContent(UserDocumentType.IcPassportFront.ToString()), "UserDocumentType");
                // The username is sent as a form field because the multipart body has no JSON DTO
                // to carry it.
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            // The back of the IC/passport follows the same pattern as the front, with index photo2
            // and type IcPassportBack.
            if (dto.ICPassportBack != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.ICPassportBack).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo2" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.IcPassportBack.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            // Licence images use indexes photo3 and photo4. ReSubmitKYCDocument reuses the same
            // indexes for the same images.
            if (dto.LicenseFront != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.LicenseFront).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo3" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.CarLicenseFront.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            if (dto.LicenseBack != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.LicenseBack).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo4" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.CarLicenseBack.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            // Selfie uploads use photo5 to photo7, each tagged with its own UserDocumentType
            // member.
            if (dto.SelfieWithICPassport != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.SelfieWithICPassport).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo5" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.SelfieWithIcPassport.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            if (dto.SelfieWithLicense != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.SelfieWithLicense).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo6" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.SelfieWithCarLicense.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            // The last block. Reaching the return below means every non-null image was accepted.
            if (dto.SelfieOnly != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.SelfieOnly).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo7" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.SelfieOnly.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/SubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Re-uploads only the licence front and back to the ReSubmitKYCDocument endpoint. Any
        /// other streams set on the same DTO type are ignored here. Failure handling matches
        /// SubmitKYCDocument: it stops at the first failed post and returns false.
        /// </summary>
        public async Task<bool> ReSubmitKYCDocument(SubmitKYCDocumentDTO dto)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            string username = await _securityTokenDataStore.GetUsername();

            if (String.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            if (dto.LicenseFront != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.LicenseFront).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                // The file names and document types match those used by the first submission for
                // the same two images.
                formData.Add(fileContent, "Photo", "photo3" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.CarLicenseFront.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/ReSubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }

            if (dto.LicenseBack != null)
            {
                var formData = new MultipartFormDataContent();
                ByteArrayContent fileContent = new ByteArrayContent(await new StreamContent(dto.LicenseBack).ReadAsByteArrayAsync());
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
                formData.Add(fileContent, "Photo", "photo4" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                formData.Add(new StringContent(UserDocumentType.CarLicenseBack.ToString()), "UserDocumentType");
                formData.Add(new StringContent(username), "Username");
                HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/ReSubmitKYCDocument", formData);

                string responseContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Utils.ShowAPIError(responseContent);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets a new password for the account identified by the phone number, which is sent as
        /// Username. It uses the plain client and stores nothing.
        /// </summary>
        public async Task<bool> ResetPassword(string phone, string newPassword)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            ResetPasswordDTO dto = new ResetPasswordDTO();
            dto.NewPassword = newPassword;
            dto.Username = phone;

            HttpClient httpClient = _httpClientFactory.GetHttpClient();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/resetPassword", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(responseContent);
            return false;
        }

        /// <summary>
        /// Saves the given location against the stored username. The post goes through the plain
        /// client, without the bearer header that the other username-based calls attach.
        /// </summary>
        public async Task<bool> UpdateUserAddress(LocationDTO location)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }
            string username = await _securityTokenDataStore.GetUsername();

            if (String.IsNullOrEmpty(username))
            {
                Utils.Logout();
                return false;
            }
            // The location is wrapped with the username because the endpoint takes both in one
            // JSON body.
            UpdateUserLocationDTO dto = new UpdateUserLocationDTO();
            dto.Location = location;
            dto.Username = username;

            HttpClient httpClient = _httpClientFactory.GetHttpClient();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/UpdateUserAddress", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(responseContent);
            return false;
        }

        /// <summary>
        /// Requests a new password-reset OTP for the given username at the ResetPasswordResendOTP
        /// endpoint. Its flow matches ResendOTP, including the use of the bearer-token client.
        /// </summary>
        public async Task<bool> ResendResetPasswordOTP(string username)
        {
            if (!(await _connectivityCheckService.IsHttpsRemoteReachableAsync()))
            {
                Utils.ShowNetworkError();
                return false;
            }

            UserDto dto = new UserDto();
            dto.Username = username;

            HttpClient httpClient = await _httpClientFactory.GetHttpClientWithAuthorizationBearerTokenAsync();

            StringContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await httpClient.PostAsync("api/v1/user/ResetPasswordResendOTP", content);

            string responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            Utils.ShowAPIError(responseContent);
            return false;
        }


    }
}
