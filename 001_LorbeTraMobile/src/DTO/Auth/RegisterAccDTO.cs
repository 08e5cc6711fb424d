namespace LorbeTra.Mobile.DTO.Auth
{
    /// <summary>
    /// New account details sent at sign-up.
    /// </summary>
    public class RegisterAccDTO
    {
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string IntroducerCode { get; set; }
    }
}
