/*
 * Gives one car, by id and owner username, a new location.
 */
using LorbeTra.Mobile.DTO.Shared;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class UpdateCarLocationDTO
    {
        public int CarId { get; set; }
        public string CarOwnerUsername { get; set; }
        public LocationDTO LocationDTO { get; set; }
    }
}
