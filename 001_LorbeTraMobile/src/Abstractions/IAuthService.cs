/*
 * Declares the asynchronous account calls: registration, OTP verification and login return
 * AuthUserDTO, while resends, password reset and document, license or address submissions report
 * success as a boolean.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.Auth;
    using LorbeTra.Mobile.DTO.Shared;

    public interface IAuthService
    {
        Task<AuthUserDTO> RegisterNewAccount(RegisterAccDTO dto);

        Task<AuthUserDTO> VerifyOTP(VerifyOTPDTO dto);

        Task<AuthUserDTO> VerifyResetPasswordOTP(VerifyOTPDTO dto);

        /// <summary>
        /// Takes a phone value, whereas the resend methods take a username.
        /// </summary>
        Task<bool> ResetPassword(string phone, string newPassword);

        Task<bool> ResendOTP(string username);

        Task<bool> ResendResetPasswordOTP(string username);

        Task<UserProfileDTO> GetUserProfile();

        Task<AuthUserDTO> Login(string username, string password);

        Task<DocumentSubmissionStatusDTO> GetDocumentVerificationStatus();

        Task<bool> SubmitKYCDocument(SubmitKYCDocumentDTO dto);

        Task<bool> ReSubmitKYCDocument(SubmitKYCDocumentDTO dto);

        Task<bool> SubmitPersonalDetail(SubmitPersonalDetailDTO dto);

        Task<bool> UpdateLicenseInfo(UpdateLicenseDTO dto);

        Task<bool> UpdateUserAddress(LocationDTO location);
    }
}
