/*
 * Carries a new rent status for one car, with its owner's username.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class UpdateCarRentStatusDTO
    {
        public int CarId { get; set; }
        public CarRentStatus CarRentStatus { get; set; }     
        public string CarOwnerUsername { get; set; }

    }
}
