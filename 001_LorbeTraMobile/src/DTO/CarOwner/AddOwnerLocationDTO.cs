/*
 * Attaches one location to the owner given by username.
 */
using LorbeTra.Mobile.DTO.Shared;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class AddOwnerLocationDTO
    {
        public string Username { get; set; }
        public LocationDTO Location { get; set; }
    }
}
