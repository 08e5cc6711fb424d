/*
 * Pairs a username with the new password to set for it.
 */
namespace LorbeTra.Mobile.DTO.Auth
{
    public class ResetPasswordDTO
    {
        public string Username { get; set; }
        public string NewPassword { get; set; }
    }
}
