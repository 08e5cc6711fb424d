/*
 * Plain data holder pairing a phone number with a car-owner flag.
 */
namespace LorbeTra.Mobile.ViewModel.Auth
{
    public class OTPViewModel
    {
        public bool IsCarOwner { get; set; }
        public string PhoneNumber { get; set; }
    }
}
