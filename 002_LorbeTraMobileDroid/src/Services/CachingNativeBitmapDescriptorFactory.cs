/*
 * Wraps the Google Maps default bitmap descriptor factory with a thread-safe cache keyed by
 * descriptor Id, so repeated pins with the same Id reuse one native descriptor.
 */
using System.Collections.Concurrent;
using GoogleBitmapDescriptor = Android.Gms.Maps.Model.BitmapDescriptor;
using Xamarin.Forms.GoogleMaps.Android.Factories;
using BitmapDescriptor = Xamarin.Forms.GoogleMaps.BitmapDescriptor;

namespace LorbeTra.Mobile.Droid.Services
{
    public sealed class CachingNativeBitmapDescriptorFactory : IBitmapDescriptorFactory
    {
        private readonly ConcurrentDictionary<string, GoogleBitmapDescriptor> _cache = new ConcurrentDictionary<string, GoogleBitmapDescriptor>();

        public GoogleBitmapDescriptor ToNative(BitmapDescriptor descriptor)
        {
            DefaultBitmapDescriptorFactory defaultFactory = DefaultBitmapDescriptorFactory.Instance;

            if (!string.IsNullOrEmpty(descriptor.Id))
            {
                // The first descriptor seen for an Id fixes the cached image; entries are never
                // removed, and in a race the conversion may run twice but only one result is kept.
                GoogleBitmapDescriptor bitmap = _cache.GetOrAdd(descriptor.Id, _ => defaultFactory.ToNative(descriptor));
                return bitmap;
            }

            // Descriptors without an Id are converted again on every call.
            return defaultFactory.ToNative(descriptor);
        }
    }
}
