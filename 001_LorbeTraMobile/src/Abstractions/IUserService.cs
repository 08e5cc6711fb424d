/*
 * Declares user calls: two synchronous country lists returned as view models, and asynchronous
 * notification, favourite-car, credit-balance, account-deletion and license checks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.ViewModel.User;

namespace LorbeTra.Mobile.Abstractions
{
    public interface IUserService
    {
        List<CountryViewModel> GetCountryCodeList();

        List<CountryNameViewModel> GetCountryName();

        Task<List<NotificationDTO>> GetUserNotification();

        /// <summary>
        /// Saving and deleting a favourite return a bare Task with no success value.
        /// </summary>
        Task SaveFavouriteCar(int carId);

        Task<List<CarDTO>> GetSavedFavouriteCar();

        Task DeleteFavouriteCar(int carId);

        Task<decimal> GetUserCreditBalance();

        Task<bool> DeleteUserAccount();

        Task<bool> CheckLicenseExpired();
    }
}
