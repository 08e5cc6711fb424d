// Stands in for Xamarin.Essentials' Geocoding (reverse lookup): asks the geocoding web service at LORBETRA_MAPS_URL, the
// one the app's maps service uses, for the addresses at a position; where it knows none, the place is its coordinates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Geocoding
    {
        static readonly HttpClient client = new HttpClient();

        public static async Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            var location = new Location(latitude, longitude);
            var found = new List<Placemark>();
            // Addresses come from the web service named by LORBETRA_MAPS_URL, and with that unset
            // no lookup is made, where Xamarin.Essentials asks the platform's own geocoder.
            string service = Environment.GetEnvironmentVariable("LORBETRA_MAPS_URL");
            if (!string.IsNullOrEmpty(service))
            {
                string latlng = string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);
                var response = await client.GetAsync(new Uri(new Uri(service), "api/geocode/json?latlng=" + Uri.EscapeDataString(latlng)));
                if (response.IsSuccessStatusCode)
                {
                    var answer = JObject.Parse(await response.Content.ReadAsStringAsync());
                    foreach (var result in answer["results"] as JArray ?? new JArray())
                    {
                        found.Add(FromResult(result, location));
                    }
                }
            }
            // The result is never empty here: with no address found, one placemark holds only the
            // asked position and "latitude, longitude" as FeatureName, whereas Xamarin.Essentials
            // returns just the geocoder's matches.
            if (found.Count == 0)
            {
                string place = string.Format(CultureInfo.InvariantCulture, "{0}, {1}", latitude, longitude);
                found.Add(new Placemark { Location = location, FeatureName = place });
            }
            return found;
        }

        static Placemark FromResult(JToken result, Location asked)
        {
            var components = (result["address_components"] as JArray ?? new JArray()).ToList();
            string Part(string type, string name = "long_name")
            {
                var component = components.FirstOrDefault(c => (c["types"] as JArray ?? new JArray()).Any(t => (string)t == type));
                return (string)component?[name];
            }

            var at = result["geometry"]?["location"];
            return new Placemark
            {
                Location = at == null ? asked : new Location((double)at["lat"], (double)at["lng"]),
                FeatureName = (string)result["formatted_address"],
                SubThoroughfare = Part("street_number"),
                Thoroughfare = Part("route"),
                SubLocality = Part("sublocality"),
                Locality = Part("locality"),
                SubAdminArea = Part("administrative_area_level_2"),
                AdminArea = Part("administrative_area_level_1"),
                PostalCode = Part("postal_code"),
                CountryName = Part("country"),
                CountryCode = Part("country", "short_name"),
            };
        }
    }

    public class Placemark
    {
        public Location Location { get; set; }

        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public string FeatureName { get; set; }

        public string PostalCode { get; set; }

        public string SubLocality { get; set; }

        public string Thoroughfare { get; set; }

        public string SubThoroughfare { get; set; }

        public string Locality { get; set; }

        public string AdminArea { get; set; }

        public string SubAdminArea { get; set; }
    }
}
