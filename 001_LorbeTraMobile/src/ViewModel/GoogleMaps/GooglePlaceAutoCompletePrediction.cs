/*
 * Maps the Google Places Autocomplete JSON reply onto objects through Newtonsoft attributes. The
 * result holds the status string and the list of predictions, and each prediction nests its main
 * and secondary text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorbeTra.Mobile.ViewModel.GoogleMaps
{
    public class GooglePlaceAutoCompletePrediction
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("reference")]
        public string Reference { get; set; }
        
        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting { get; set; }
    }
    
    public class StructuredFormatting
    {
        [JsonProperty("main_text")]
        public string MainText { get; set; }
        
        [JsonProperty("secondary_text")]
        public string SecondaryText { get; set; }
    }
    /// <summary>
    /// A key missing from the reply leaves its property null, so AutoCompletePlaces can be null
    /// rather than an empty list.
    /// </summary>
    public class GooglePlaceAutoCompleteResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        
        [JsonProperty("predictions")]
        public List<GooglePlaceAutoCompletePrediction> AutoCompletePlaces { get; set; }

    }
}
