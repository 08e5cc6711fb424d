/*
 * Mirrors the shape of a geocoding response: GeocodingResult holds a status string and a list of
 * Result entries, each Result has a Geometry, and the Geometry carries the point as a
 * GeocodeLocation plus a Viewport given by its Northeast and Southwest corners. Member names are
 * kept lower-case with underscores as written; renaming them changes which response keys a
 * name-based deserializer matches.
 */
using System.Collections.Generic;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }

    public class Geometry
    {
        public GeocodeLocation location { get; set; }
        public string location_type { get; set; }
        public Viewport viewport { get; set; }
    }

    /// <summary>
    /// One match of a geocoding response.
    /// </summary>
    public class Result
    {
        public Geometry geometry { get; set; }
    }

    public class GeocodeLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class PlusCode
    {
        public string compound_code { get; set; }
        public string global_code { get; set; }
    }

    public class GeocodingResult
    {
        /// <summary>
        /// No constructor creates this list, so it stays null unless it is set or filled by
        /// deserialization.
        /// </summary>
        public List<Result> results { get; set; }
        public string status { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Viewport
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }
}
