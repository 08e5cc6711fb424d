/*
 * Progress flags for one rental: which parties finished damage or pickup photos, whether the
 * renter reviewed, and whether the owner reported. Each flag is false until set.
 */
namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class RentalImageReviewStatusDTO
    {
        public bool IsRenterDamagedPhotoCompleted { get; set; }
        public bool IsOwnerDamagedPhotoCompleted { get; set; }
        public bool IsDasherDamagedPhotoCompleted { get; set; }
        public bool IsDasherReturnDamagedPhotoCompleted { get; set; }
        public bool IsRenterPickupPhotoCompleted { get; set; }        
        public bool IsRenterReviewed { get; set; }
        public bool IsOwnerReported { get; set; }

    }
}
