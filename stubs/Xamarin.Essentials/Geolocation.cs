// Stands in for Xamarin.Essentials' Geolocation: answers the position the user set on the device (Platform.Location).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            EnsurePermission();
            var last = Platform.LastKnownLocation;
            return Task.FromResult(last == null ? null : new Location(last));
        }

        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            EnsurePermission();
            cancelToken.ThrowIfCancellationRequested();
            // The request's accuracy and timeout are ignored and the set position returns at once,
            // where Xamarin.Essentials waits for a fix for up to Timeout.
            var current = Platform.Location;
            if (current == null)
            {
                throw new FeatureNotEnabledException("Location services are not enabled on device.");
            }
            return Task.FromResult(new Location(current) { Timestamp = DateTimeOffset.UtcNow });
        }

        static void EnsurePermission()
        {
            if (Platform.GetPermission(nameof(Permissions.LocationWhenInUse)) != PermissionStatus.Granted
                && Platform.GetPermission(nameof(Permissions.LocationAlways)) != PermissionStatus.Granted)
            {
                throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
            }
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public TimeSpan Timeout { get; set; }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }
}
