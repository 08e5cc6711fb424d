/*
 * Holds a username and a current position; both coordinates are nullable.
 */
namespace LorbeTra.Mobile.DTO.Auth
{
    public class UserDto
    {
        public string Username { get; set; }
        public double? CurrentLatitude { get; set; }
        public double? CurrentLongiture { get; set; }
    }
}
