/*
 * Declares the car-owner calls: registering a car with its documents and photos, setting
 * availability, block dates, price and booking settings, answering rental requests, managing owner
 * locations, and handling withdrawals and wallet data. Many calls return a boolean success flag,
 * while AddNewCar returns a nullable car id and the location calls return an int.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.CarModule;
    using LorbeTra.Mobile.DTO.CarOwner;
    using LorbeTra.Mobile.DTO.Payment;
    using LorbeTra.Mobile.DTO.Rental;
    using LorbeTra.Mobile.DTO.Shared;
    using LorbeTra.Mobile.Enum;

    public interface ICarOwnerService
    {
        /// <summary>
        /// The nullable int lets an implementation report no id, so callers check for null before
        /// using it.
        /// </summary>
        Task<int?> AddNewCar(AddCarDTO dto);

        Task<bool> RemoveCar(ActiveCarDTO dto);

        /// <summary>
        /// Returns a bare Task with no success value, unlike the boolean update calls.
        /// </summary>
        Task AddCarDocument(AddCarDocumentDTO dto);

        Task AddCarPhoto(AddCarPhotoDTO dto);

        Task<List<OwnerCarDTO>> GetOwnerCars();

        /// <summary>
        /// Availability, block-date add and block-date remove all take the same
        /// UpdateCarRentalAvailabilityDTO.
        /// </summary>
        Task<bool> UpdateCarRentalAvailability(UpdateCarRentalAvailabilityDTO dto);

        Task<bool> UpdateCarRentalBlockDate(UpdateCarRentalAvailabilityDTO dto);

        Task<bool> RemoveCarRentalBlockDate(UpdateCarRentalAvailabilityDTO dto);

        Task<bool> UpdateCarRentStatus(int carId, CarRentStatus status);

        /// <summary>
        /// Passing CarRentalRequestStatus.All (99) asks for every status rather than one.
        /// </summary>
        Task<List<RentalJobDTO>> GetAllRentalJob(CarRentalRequestStatus status);

        Task<bool> UpdateCarReviewStatus(UpdateCarReviewStatusDTO dto);

        Task<bool> UpdateCarBookingSetting(UpdateCarBookingHourSettingDTO dto);

        Task<bool> ActiveCarStatus(int CarId);

        Task<bool> VerifyCarOTP(VerifyCarOTPDTO dto);

        /// <summary>
        /// Returns a boolean, not an OTP value.
        /// </summary>
        Task<bool> GetCarOTP(int carId);

        Task<List<LocationDTO>> GetCarOwnerLocation();

        /// <summary>
        /// Add and update both return an int rather than a boolean.
        /// </summary>
        Task<int> AddCarOwnerLocation(LocationDTO loc);

        Task<int> UpdateCarOwnerLocation(LocationDTO loc);

        Task<bool> OwnerResponseCarRentalRequest(ResponseCarRentalDTO dto);

        /// <summary>
        /// Sets a decimal price per car; GetCarRentalPriceRange returns the range DTO for the same
        /// car id.
        /// </summary>
        Task<bool> UpdateCarRentalPrice(int carId, decimal selectedAmount);

        Task<CarRentalPriceDTO> GetCarRentalPriceRange(int carId);

        /// <summary>
        /// Availability and block dates come back in the same CarAvailabilityDateDTO shape.
        /// </summary>
        Task<CarAvailabilityDateDTO> GetCarAvailabilityDate(int carId);

        Task<CarAvailabilityDateDTO> GetCarBlockDate(int carId);

        Task<bool> AddWithdrwalInfo(AddWithdrawalInfoDTO dto);

        Task<WithdrawalInfoDTO> GetWithdrawalInfo();

        Task<bool> SubmitWithdrwalRequest(AddWithdrawalRequestDTO dto);

        Task<CarOwnerWithdrawalRequestDTO> GetWithdrawalRequestById(int id);

        Task<CarOwnerWalletDTO> GetCarOwnerwalletTransactions();

        Task<RentalEarningDTO> GetTransactionDetailById(int id);

        Task<WithdrawalInfoDTO> GetWithdrawalInfoById(int id);

        /// <summary>
        /// Returns a plain decimal balance, separate from the wallet transactions DTO.
        /// </summary>
        Task<decimal> GetCreditBalance();
    }
}
