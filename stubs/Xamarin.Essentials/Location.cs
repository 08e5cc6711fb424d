// Stands in for Xamarin.Essentials' Location and DistanceUnits (the members the app uses).
using System;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public Location(Location point)
        {
            // A null point fails here with NullReferenceException, where Xamarin.Essentials throws
            // ArgumentNullException.
            Latitude = point.Latitude;
            Longitude = point.Longitude;
            Timestamp = point.Timestamp;
        }

        public DateTimeOffset Timestamp { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>Great-circle (haversine) distance on a sphere of the earth's mean radius.</summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            const double earthRadiusKm = 6371.0;
            double dLat = ToRadians(latitudeEnd - latitudeStart);
            double dLon = ToRadians(longitudeEnd - longitudeStart);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(ToRadians(latitudeStart)) * Math.Cos(ToRadians(latitudeEnd)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double km = earthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? km / 1.609344 : km;
        }

        static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        public override string ToString()
        {
            // This gives only the two coordinates, where Xamarin.Essentials' text also lists
            // altitude, accuracy, speed, course and the timestamp.
            return $"Latitude: {Latitude}, Longitude: {Longitude}";
        }
    }

    public enum DistanceUnits
    {
        Kilometers = 0,
        Miles = 1
    }
}
