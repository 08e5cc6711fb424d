/*
 * Declares asynchronous reads of shared reference data: states, airport locations, rush booking
 * settings, a download link, a rental's support number, and an app-version check.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.Shared;

    public interface ISharedService
    {
        Task<List<StateDTO>> GetAllStates();

        Task<List<LocationDTO>> GetAllAirportLocation();

        Task<List<SettingDTO>> GetRushBookingSetting();

        Task<string> GetDownloadLink();

        Task<string> GetRenterSupportNumber(int rentalId);

        Task<bool> CheckAppIsLatestVersion();
    }
}
