/*
 * Holds the phone number and the OTP code to verify.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.Auth
{
    public class VerifyOTPDTO
    {
        public string PhoneNumber { get; set; }
        public string OTP { get; set; }
    }
}
