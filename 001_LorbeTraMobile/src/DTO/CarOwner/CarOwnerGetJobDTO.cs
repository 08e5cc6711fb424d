/*
 * Pairs an owner username with one rental request status to filter jobs by.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class CarOwnerGetJobDTO
    {
        public string CarOwnerUsername { get; set; }
        public CarRentalRequestStatus CarRentalRequestStatus { get; set; }

    }
    
}
