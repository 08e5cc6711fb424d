/*
 * Declares asynchronous read calls for cars: listings by filter, state, location or tag, per-car
 * photos, detail, booked times and fees, plus shared catalogues of brands, specs and fuel
 * packages.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.CarModule;

    public interface ICarService
    {
        Task<List<CarDTO>> GetAvailableCar(GetCarFilter dto);

        Task<List<CarPhotoDTO>> GetCarPhotos(int carId);

        Task<List<CarDTO>> GetCarByState(int stateId);

        Task<List<StateCarNumberDTO>> GetAllStatesCarNumber();

        Task<CarDetailDTO> GetCarDetail(int carId);

        /// <summary>
        /// Keyed by a rental request id, not a car id.
        /// </summary>
        Task<GuestProfileReviewDTO> GetGuestProfileReview(int carRentalRequestId);

        Task<List<CarBrandDTO>> GetAllCarBrandAndModel();

        Task<List<CarSpecDTO>> GetAllCarSpecs();

        Task<List<CarDTO>> GetNearbyCarByLocation(GetNearbyCarDTO dto);

        Task<List<CarDTO>> GetAvailableCarByTag(string tag);

        Task<List<CarDTO>> GetCarByAirportTag(string tag);

        Task<List<VehicleFuelPackageDTO>> GetVehicleFuelPackage();

        /// <summary>
        /// Keyed by a rental request id and answers with a boolean.
        /// </summary>
        Task<bool> GetSelfDeliverOption(int carRentalRequestId);

        Task<List<BookedTimeDTO>> GetCarBookedTime(int carId);

        /// <summary>
        /// Nullable decimal, so a car may have no fee value.
        /// </summary>
        Task<decimal?> GetCarPlatformFees(int carId);
    }
}
