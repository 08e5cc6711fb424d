/*
 * An OTP entered for one car, with the username submitting it.
 */
namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class VerifyCarOTPDTO
    {
        public string OTP { get; set; }
        public int CarId { get; set; }
        public string Username { get; set; }
    }
}
