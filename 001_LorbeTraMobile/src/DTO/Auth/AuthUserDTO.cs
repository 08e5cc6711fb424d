namespace LorbeTra.Mobile.DTO.Auth
{
    /// <summary>
    /// The signed-in account returned by log-in, registration and OTP checks.
    /// </summary>
    public class AuthUserDTO
    {
        public string Token { get; set; }
        public string ReferralCode { get; set; }
        public string ProfilePictureUrl { get; set; }
        public bool IsPhoneVerified { get; set; }
    }
}
