/*
 * Pairs a username with a location to update.
 */
using LorbeTra.Mobile.DTO.Shared;

namespace LorbeTra.Mobile.DTO.Auth
{
    public class UpdateUserLocationDTO
    {
        public string Username { get; set; }
        public LocationDTO Location { get; set; }
    }
}
