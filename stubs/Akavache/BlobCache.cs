// Stand-in for Akavache's BlobCache, IBlobCache, ISecureBlobCache and Registrations.
using System;
using System.IO;
using System.Reactive;

namespace Akavache
{
    public interface IBlobCache
    {
        /// <summary>
        /// Removes every entry. Done at once, so callers need not wait for the observable.
        /// </summary>
        IObservable<Unit> InvalidateAll();
    }

    public interface ISecureBlobCache : IBlobCache
    {
    }

    public static class BlobCache
    {
        private static ISecureBlobCache _secure;

        /// <summary>
        /// The store of the application named at Registrations.Start.
        /// </summary>
        public static ISecureBlobCache Secure
        {
            get => _secure ?? throw new InvalidOperationException("Call Akavache.Registrations.Start(appName) before using BlobCache.");
            internal set => _secure = value;
        }
    }

    public static class Registrations
    {
        /// <summary>
        /// Opens the application's store, reading what earlier runs left in its folder.
        /// </summary>
        public static void Start(string applicationName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), applicationName);
            BlobCache.Secure = new FileBlobCache(Path.Combine(folder, "secret.json"));
        }
    }
}
