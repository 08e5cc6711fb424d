/*
 * Holds the username and password sent for a sign-in attempt.
 */
namespace LorbeTra.Mobile.DTO.Auth
{
    public class SignInDTO
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
