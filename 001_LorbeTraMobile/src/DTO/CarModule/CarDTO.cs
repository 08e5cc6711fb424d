/*
 * Summary of one car as listed for renters: identity, display text, hourly rate, rating, rental
 * count, position, distance and booking modes.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarDTO
    {
        public int CarId { get; set; }
        public string Desc { get; set; }
        public string BrandName { get; set; }
        public string CoverPhotoUrl { get; set; }
        public string PlateNumber { get; set; }
        public string DisplayName { get; set; }
        public string CurrentLocation { get; set; }
        /// <summary>
        /// HourRate is decimal while rating and coordinates are double, so the money value keeps
        /// exact decimal digits.
        /// </summary>
        public decimal HourRate { get; set; }
        public double DistanceDifference { get; set; }
        public int TotalRent { get; set; }
        public double Rating { get; set; }
        public double CurrentLatitude { get; set; }
        public double CurrentLongitude { get; set; }
        public DateTime? LastTripAt { get; set; }
        public CarBodyTypeEnum CarBodyType { get; set; }
        public TransmissionEnum TransmissionEnum { get; set; }
        public bool IsNewListed { get; set; }
        /// <summary>
        /// IsHourly, IsDaily and IsRushHourBooking are independent flags; nothing here stops
        /// several of them being true at once.
        /// </summary>
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
    }
}
