/*
 * Turns a street address into coordinates through the Google Maps Geocoding web service. Each call
 * builds a short-lived HttpClient for the maps base address and asks for JSON. It returns the
 * location of the first result, or null when the status is not a success or nothing matches.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarOwner;

namespace LorbeTra.Mobile.Services
{
    public class GoogleMapsApiService : IGoogleMapsApiService
    {
        /// <summary>
        /// The value is read on every access, so a changed environment variable applies to the next
        /// client created.
        /// </summary>
        static string ApiBaseAddress => Environment.GetEnvironmentVariable("LORBETRA_MAPS_URL") ?? "https://maps.googleapis.com/maps/";

        HttpClient CreateClient()
        {
            HttpClient result = new HttpClient { BaseAddress = new Uri(ApiBaseAddress) };
            result.DefaultRequestHeaders.Accept.Clear();
            result.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            return result;
        }

        public async Task<GeocodeLocation> GetCoordinateFromAddress(string address)
        {
            using (var client = CreateClient())
            {
                // Uri.EscapeDataString keeps spaces, commas and ampersands in the address from
                // breaking the query; for example, "1 Main St" becomes 1%20Main%20St.
                HttpResponseMessage response = await client.GetAsync($"api/geocode/json?address={Uri.EscapeDataString(address)}&key=YOUR_GOOGLE_MAPS_API_KEY");
                var responseContent = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                {
                    var geocodeGoogleMapsApiResponse = JsonConvert.DeserializeObject<GeocodingResult>(responseContent);
                    // Each null-conditional step yields null for an empty results array or a
                    // missing level instead of throwing.
                    return geocodeGoogleMapsApiResponse?.results?.FirstOrDefault()?.geometry?.location;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
