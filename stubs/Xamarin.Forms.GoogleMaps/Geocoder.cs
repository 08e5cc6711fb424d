// Stand-in for Xamarin.Forms.GoogleMaps.Geocoder: reverse geocoding answered by the device's geocoder through Xamarin.Essentials.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Xamarin.Forms.GoogleMaps
{
    public class Geocoder
    {
        // One address line per placemark found for the position.
        public async Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position)
        {
            var placemarks = await Geocoding.GetPlacemarksAsync(position.Latitude, position.Longitude);
            return placemarks?.Select(FormatAddress).Where(address => address.Length > 0).ToList() ?? new List<string>();
        }

        static string FormatAddress(Placemark placemark)
        {
            var parts = new[]
            {
                JoinNonEmpty(" ", placemark.SubThoroughfare, placemark.Thoroughfare),
                placemark.SubLocality,
                placemark.Locality,
                JoinNonEmpty(" ", placemark.PostalCode, placemark.AdminArea),
                placemark.CountryName
            };
            // Without the address's parts, its line is the whole address as the service formatted it.
            string line = JoinNonEmpty(", ", parts);
            return line.Length > 0 ? line : placemark.FeatureName;
        }

        static string JoinNonEmpty(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(part => !string.IsNullOrWhiteSpace(part)));
        }
    }
}
