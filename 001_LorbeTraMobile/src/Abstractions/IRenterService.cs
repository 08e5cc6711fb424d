/*
 * Declares the renter-side and journey calls: listing trips and nearby cars, booking and extending
 * rentals, pickup and drop-off steps, claims, reviews, complaints, and rental or journey details.
 * Several calls return an int, and the others return a boolean success flag or data.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.Rental;

    public interface IRenterService
    {
        Task<List<RentalJobDTO>> GetAllRenterTrip();

        Task<bool> SubmitFuelClaim(SubmitClaimDTO dto);

        Task<bool> SubmitReview(SubmitReviewDTO dto);

        /// <summary>
        /// Takes the same SubmitReviewDTO as SubmitReview.
        /// </summary>
        Task<bool> HostSubmitReview(SubmitReviewDTO dto);

        Task<bool> RenterDropOffAndUploadImages(RenterDropoffDTO dto);

        Task<List<ExtensionPeriodOptionDTO>> GetExtensionPeriodOptions(int carRentalRequestId);

        /// <summary>
        /// Extension options for a request come from GetExtensionPeriodOptions; this submit call
        /// returns an int.
        /// </summary>
        Task<int> SubmitExtendRentalPeriodDTO(SubmitExtendRentalPeriodDTO dto);

        /// <summary>
        /// Takes raw latitude and longitude doubles rather than a DTO.
        /// </summary>
        Task<List<AvailableCarDTO>> GetNearbyAvailableCars(double lat, double lng);

        Task<bool> ConfirmRenterPickup(int carRentalRequestId);

        Task<int> AddCarRentalRequest(AddCarRentalRequestDTO dto);

        Task<RentalJobDTO> GetCurrentCarBooking();

        Task<int> RequestDamagedMomentId(RequestDamagedMomentIdDTO dto);

        /// <summary>
        /// The DTO type is fully qualified from the PickupReturn namespace, which this file does
        /// not import.
        /// </summary>
        Task<int> RequestDropOffMomentId(LorbeTra.Mobile.DTO.PickupReturn.RequestMomentIdDTO dto);

        Task<RentalDetailsDTO> GetRentalDetails(GetRentalDetailsDTO dto);

        /// <summary>
        /// The complaint call returns an int, and the photo call takes its own
        /// SubmitComplaintPhotoDTO.
        /// </summary>
        Task<int> HostSubmitComplaint(SubmitComplaintDTO dto);

        Task<bool> HostSubmitComplaintPhoto(SubmitComplaintPhotoDTO dto);

        Task<RentalDetailsDTO> GetJourneyDetail(int carRentalRequestId);

        Task<int> GetGuestTotalAcceptedBooking();
    }
}
