/*
 * Names the user whose account deletion is requested.
 */
namespace LorbeTra.Mobile.DTO.User
{
    public class DeleteAccountDTO
    {
        public string Username { get; set; }
    }
}
