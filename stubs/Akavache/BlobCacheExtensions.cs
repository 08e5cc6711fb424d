// Stand-in for Akavache's object extension methods on IBlobCache.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Akavache
{
    /// <summary>
    /// Each call does its work at once and returns an observable of the outcome; a failure,
    /// such as a missing key, comes out of the observable.
    /// </summary>
    public static class BlobCacheExtensions
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create();

        /// <summary>
        /// There is no expiry argument here, unlike Akavache's InsertObject, which accepts an
        /// optional absolute expiration.
        /// </summary>
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value)
        {
            return Run(() =>
            {
                var token = value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);
                Store(blobCache).Insert(key, typeof(T), token);
                return Unit.Default;
            });
        }

        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            return Run(() =>
            {
                if (!Store(blobCache).TryGet(key, out var token))
                {
                    throw new KeyNotFoundException($"The given key '{key}' was not present in the cache.");
                }

                return token.ToObject<T>(Serializer);
            });
        }

        public static IObservable<IEnumerable<T>> GetAllObjects<T>(this IBlobCache blobCache)
        {
            return Run(() => (IEnumerable<T>)Store(blobCache).GetAll(typeof(T)).Select(t => t.ToObject<T>(Serializer)).ToList());
        }

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key)
        {
            return InvalidateObjects<T>(blobCache, new[] { key });
        }

        public static IObservable<Unit> InvalidateObjects<T>(this IBlobCache blobCache, IEnumerable<string> keys)
        {
            return Run(() =>
            {
                Store(blobCache).Invalidate(keys);
                return Unit.Default;
            });
        }

        private static FileBlobCache Store(IBlobCache blobCache)
        {
            // This stub accepts only its own file store and rejects any other cache, unlike
            // Akavache, whose extension methods work on any IBlobCache.
            return blobCache as FileBlobCache ?? throw new ArgumentException("Only BlobCache.Secure is supported.", nameof(blobCache));
        }

        private static IObservable<T> Run<T>(Func<T> work)
        {
            try
            {
                return Observable.Return(work());
            }
            catch (Exception e)
            {
                return Observable.Throw<T>(e);
            }
        }
    }
}
