// Stands in for Xamarin.Essentials' DeviceInfo, DevicePlatform, DeviceDisplay, VersionTracking and Connectivity: this
// machine's device is an Android 13 phone of 1080 x 2400 pixels at 2.625 pixels a point, always online.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed at 13.0, where Xamarin.Essentials reports the running device's OS version.
        /// </summary>
        public static Version Version => new Version(13, 0);

        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other)
        {
            return name == other.name;
        }

        public override bool Equals(object obj)
        {
            return obj is DevicePlatform other && Equals(other);
        }

        public override int GetHashCode()
        {
            return name == null ? 0 : name.GetHashCode();
        }

        public override string ToString()
        {
            return name ?? "";
        }

        public static bool operator ==(DevicePlatform left, DevicePlatform right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DevicePlatform left, DevicePlatform right)
        {
            return !left.Equals(right);
        }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Always 1080 x 2400 at density 2.625, where Xamarin.Essentials reports the real screen.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2400, 2.625);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class VersionTracking
    {
        /// <summary>The app's version name, as the Android manifest gives it.</summary>
        public static string CurrentVersion => "1.0";
    }

    public static class Connectivity
    {
        /// <summary>
        /// Always Internet, and ConnectivityChanged is never raised here, unlike
        /// Xamarin.Essentials, which follows the device's network.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public NetworkAccess NetworkAccess { get; }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
