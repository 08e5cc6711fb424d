// Stand-in for Xamarin.Forms.GoogleMaps.Position, MapSpan and Distance: a point on the earth and the area around it that a map shows.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public static bool operator ==(Position left, Position right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Position other)
        {
            return Latitude == other.Latitude && Longitude == other.Longitude;
        }

        public override bool Equals(object obj)
        {
            return obj is Position other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
        }
    }

    public class MapSpan
    {
        // Kilometres in one degree of latitude (and of longitude at the equator).
        const double KilometersPerDegree = 111.32;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        internal Position Center { get; }

        internal double LatitudeDegrees { get; }

        internal double LongitudeDegrees { get; }

        // The span reaches the radius on every side of the centre; a degree of longitude
        // shortens with the cosine of the latitude.
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var kilometers = radius.Meters / 1000;
            var latitudeDegrees = 2 * kilometers / KilometersPerDegree;
            var longitudeDegrees = 2 * kilometers / (KilometersPerDegree * Math.Cos(center.Latitude * Math.PI / 180));
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }

    public struct Distance
    {
        Distance(double meters)
        {
            Meters = meters;
        }

        internal double Meters { get; }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance(kilometers * 1000);
        }
    }
}
