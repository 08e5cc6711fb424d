/*
 * Identifies a car and a username for a car OTP request.
 */
namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class GetCarOTPDTO
    {
        public int CarId { get; set; }
        public string Username { get; set; }
    }
}
