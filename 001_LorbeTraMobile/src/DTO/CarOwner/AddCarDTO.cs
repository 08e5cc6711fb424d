/*
 * Everything an owner sends to list a car or, with IsUpdate set, to change one: model, year,
 * plate, spec enums, road tax and insurance expiry dates, mileage, insured sum, insurance
 * provider, booking modes and vehicle status.
 */
using System;
using System.Collections.Generic;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class AddCarDTO
    {
        public AddCarDTO()
        {
            // Both spec lists start empty so a caller can add ids or names at once; they are
            // separate lists, and nothing here ties an id to a name by position.
            this.CarSpecIds = new List<int>();
            this.CarSpecNames = new List<string>();
        }
        public string OwnerUsername { get; set; }
        public int ModelId { get; set; }
        public int Year { get; set; }
        public string PlateNumber { get; set; }
        public string Description { get; set; }
        public FuelTypeEnum PetroType { get; set; }
        public WheelDriveTypeEnum WheelDriveType { get; set; }
        public SeaterTypeEnum SeaterType { get; set; }
        public TransmissionEnum Transmission { get; set; }
        public CarBodyTypeEnum CarBodyTypeEnum { get; set; }
        public DateTime RoadTaxExpiredAt { get; set; }
        public DateTime InsuranceExpiredAt { get; set; }
        public double CurrentMileage { get; set; }
        public decimal SumInsuredValue { get; set; }
        public InsuranceProvider InsuranceProvider { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
        public List<int> CarSpecIds { get; set; }
        public List<string> CarSpecNames { get; set; }
        public bool VehicleStatus { get; set; }
    }
}
