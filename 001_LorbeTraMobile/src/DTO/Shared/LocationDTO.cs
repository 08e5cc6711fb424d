/*
 * A location record with an id, nullable coordinates, name, address lines, city, state, postal
 * code, remarks and a photo URL. PostalCode is an int?, so any leading zeros are lost.
 */
namespace LorbeTra.Mobile.DTO.Shared
{
    public class LocationDTO
    {
        public int Id { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string AddressOne { get; set; }
        public string AddressTwo { get; set; }
        public int? CityId { get; set; }
        public string CityName { get; set; }
        public int? PostalCode { get; set; }
        public string Remarks { get; set; }
        public int? StateId { get; set; }
        public string StateName { get; set; }
        public string PhotoUrl { get; set; }
    }
}
