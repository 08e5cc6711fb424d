/*
 * Full detail of one car for its own page: owner summary, acceptance rate, location, rate, booking
 * modes, fixed spec enums and lists of reviews, spec names and photos. The constructor creates the
 * three lists empty, so they can be iterated or added to without a null check unless a caller
 * replaces them.
 */
using System.Collections.Generic;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarDetailDTO
    {
        public CarDetailDTO()
        {
            Reviews = new List<CarReviewDTO>();
            Specs = new List<string>();
            Photos = new List<CarPhotoDTO>();
        }

        public string CoverPhotoUrl { get; set; }
        public string PlateNumber { get; set; }
        public string DisplayName { get; set; }
        public string CurrentLocation { get; set; }
        public decimal HourRate { get; set; }
        public int TotalRent { get; set; }
        public double Rating { get; set; }
        public string OwnerInitialName { get; set; }
        public string OwnerImageUrl { get; set; }
        public double AcceptanceRate { get; set; }
        public string Description { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsSelfDeliverOptionEnabled { get; set; }
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }

        // Spec
        public FuelTypeEnum PetroType { get; set; }
        public WheelDriveTypeEnum WheelDriveType { get; set; }
        public SeaterTypeEnum SeaterType { get; set; }
        public TransmissionEnum Transmission { get; set; }

        public List<CarReviewDTO> Reviews { get; set; }
        /// <summary>
        /// Specs holds free spec names as strings, while the enum properties above carry the fixed
        /// spec fields.
        /// </summary>
        public List<string> Specs { get; set; }
        public List<CarPhotoDTO> Photos { get; set; }
    }
}
