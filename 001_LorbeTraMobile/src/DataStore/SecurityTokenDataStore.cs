/*
 * Keeps one value per fixed key in the secure cache through BaseDataStore: the security token,
 * username, referral code, notification type, profile picture URL and car owner default address
 * id. Each Save overwrites whatever its key held, and each Get returns the stored value or null (0
 * for the address id) when nothing is there. Errors in every Save and in DeleteDefaultAddressAsync
 * are swallowed, so callers never see them. Only the default address has a delete method.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using LorbeTra.Mobile.Abstractions.Data;

namespace LorbeTra.Mobile.DataStore
{
    public class SecurityTokenDataStore : BaseDataStore, ISecurityTokenDataStore
    {
        /// <summary>
        /// The stored key is the string value, not the field name; changing a string leaves the old
        /// entry unreachable.
        /// </summary>
        string _baseKey = "securityToken";
        string _usernameKey = "usernameKey";
        string _referralCode = "referralCode";
        string _carOwnerDefaultAddress = "carOwnerDefaultAddress";
        string _profilePicture = "profilePicture";

        /// <summary>
        /// The field is named _notificationType, but the value it holds as a key is
        /// "notificationKey".
        /// </summary>
        string _notificationType = "notificationKey";

        public async Task SaveSecurityTokenAsync(string securityToken)
        {

            try
            {
                // SetCacheValueAsync already logs and swallows write errors, so this method
                // completes normally even when the write fails.
                await SetCacheValueAsync(_baseKey, securityToken);
            }
            catch (Exception ex)
            {

            }

        }

        public async Task<string> GetSecurityTokenAsync()
        {
            // Returns null when no token has been saved or the read fails.
            var value = await GetCacheValueAsync<string>(_baseKey);

            return value;
        }

        public async Task SaveUsername(string username)
        {
            try
            {
                await SetCacheValueAsync(_usernameKey, username);
            }
            catch
            {

            }
        }

        public async Task<string> GetUsername()
        {
            var value = await GetCacheValueAsync<string>(_usernameKey);

            return value;
        }

        public async Task SaveReferralCode(string code)
        {
            try
            {
                await SetCacheValueAsync(_referralCode, code);

            }catch(Exception ex)
            {

            }
        }

        public async Task<string> GetReferralCode()
        {
            var code = await GetCacheValueAsync<string>(_referralCode);

            return code;
        }

        public async Task SaveNotificationType(string type)
        {
            try
            {
                await SetCacheValueAsync(_notificationType, type);

            }
            catch (Exception ex)
            {

            }
        }

        public async Task<string> GetNotificationType()
        {
            var code = await GetCacheValueAsync<string>(_notificationType);

            return code;
        }

        public async Task SaveCarOwnerDefaultAddress(int locationId)
        {
            try
            {
                await SetCacheValueAsync(_carOwnerDefaultAddress, locationId);

            }
            catch (Exception ex)
            {

            }
        }

        public async Task<int> GetCarOwnerDefaultAddress()
        {
            // Returns 0 when nothing is stored, including after DeleteDefaultAddressAsync, so 0
            // reads the same as "no default address".
            var locationId = await GetCacheValueAsync<int>(_carOwnerDefaultAddress);

            return locationId;
        }

        

        public async Task SaveProfilePicture(string url)
        {
            try
            {
                await SetCacheValueAsync(_profilePicture, url);

            }
            catch (Exception ex)
            {

            }
        }

        public async Task<string> GetProfilePicture()
        {
            var url = await GetCacheValueAsync<string>(_profilePicture);

            return url;
        }

        public async Task DeleteDefaultAddressAsync()
        {
            try
            {
                // The int type argument matches the type SaveCarOwnerDefaultAddress stores. Unlike
                // a direct call to DeleteCacheAsync, errors here are swallowed.
                await DeleteCacheAsync<int>(_carOwnerDefaultAddress);
                
            }
            catch (Exception ex)
            {

            }
        }
    }
}
