/*
 * Declares asynchronous save-and-read pairs for per-user values, mostly strings, with the default
 * address held as an integer location id that can also be deleted.
 */
namespace LorbeTra.Mobile.Abstractions.Data
{
    using System.Threading.Tasks;

    public interface ISecurityTokenDataStore
    {
        Task SaveSecurityTokenAsync(string securityToken);

        Task<string> GetSecurityTokenAsync();

        Task SaveUsername(string username);

        Task<string> GetUsername();

        Task SaveReferralCode(string code);

        Task<string> GetReferralCode();

        Task SaveNotificationType(string type);

        Task<string> GetNotificationType();

        Task SaveCarOwnerDefaultAddress(int locationId);

        Task<int> GetCarOwnerDefaultAddress();

        Task SaveProfilePicture(string url);

        Task<string> GetProfilePicture();

        /// <summary>
        /// Removes only the default address; no other stored value has a delete call here.
        /// </summary>
        Task DeleteDefaultAddressAsync();
    }
}
