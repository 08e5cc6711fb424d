/*
 * Wraps Akavache's encrypted BlobCache.Secure store in async helpers that read, write and
 * invalidate objects by key. The System.Reactive.Linq import is what lets the IObservable results
 * be awaited. Failures are handled differently by each method. Writes log and swallow errors.
 * Single reads return default(T) on a missing key or any error. The read-all method returns null
 * on error. The two delete methods catch nothing, so their exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;

namespace LorbeTra.Mobile.DataStore
{
    public abstract class BaseDataStore
    {
        /// <summary>
        /// Errors are only written to the console, so the caller cannot tell a failed write from a
        /// successful one.
        /// </summary>
        public async Task SetCacheValueAsync<T>(string key,  T value)
        {
            try
            {             

                await BlobCache.Secure.InsertObject(key, value);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public async Task<T> GetCacheValueAsync<T>(string key)
        {
            try
            {
                // Akavache throws KeyNotFoundException for a missing key; it is caught silently so
                // the method falls through to default(T).
                return await BlobCache.Secure.GetObject<T>(key);
            }
            catch (KeyNotFoundException)
            {

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
          
            // For a string this is null and for an int it is 0, so a stored 0 cannot be told apart
            // from a missing entry.
            return default(T);
        }

        public async Task<IEnumerable<T>> GetCacheValuesAsync<T>()
        {
            try
            {
                var objects = await BlobCache.Secure.GetAllObjects<T>();

                return objects;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                // On error this returns null rather than an empty sequence, so callers must check
                // for null.
                return null;
            }
        }

        /// <summary>
        /// There is no try/catch here, so any invalidation error propagates to the caller.
        /// </summary>
        public async Task DeleteCacheAsync<T>(string key)
        {
            await BlobCache.Secure.InvalidateObject<T>(key);
        }

        public async Task DeleteCachesAsync<T>(List<string> keys)
        {
            await BlobCache.Secure.InvalidateObjects<T>(keys);
        }
    }
}
