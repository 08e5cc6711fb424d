/*
 * Full record of one of an owner's cars as the owner manages it: review and rent status, model,
 * photos, documents, specs, insurance and road tax dates, mileage, insured sum, price, OTP
 * verification, rejection reason and booking modes. The constructor creates the photo, document
 * and spec lists empty.
 */
using System;
using System.Collections.Generic;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class OwnerCarDTO
    {
        public OwnerCarDTO()
        {
            Photos = new List<CarPhotoDTO>();
            Documents = new List<CarDocumentDTO>();
            Specs = new List<string>();
        }
        public int CarId { get; set; }
        public string DisplayName { get; set; }
        public CarReviewStatus CarReviewStatus { get; set; }
        public CarRentStatus CarRentStatus { get; set; }
        public string PlateNumber { get; set; }
        public CarModelDTO CarModel { get; set; }
        public int Year { get; set; }
        public string Description { get; set; }
        public List<CarPhotoDTO> Photos { get; set; }
        public List<CarDocumentDTO> Documents { get; set; }
        public List<string> Specs { get; set; }
        public FuelTypeEnum PetroType { get; set; }
        public WheelDriveTypeEnum WheelDriveType { get; set; }
        public SeaterTypeEnum SeaterType { get; set; }
        public TransmissionEnum Transmission { get; set; }
        public CarBodyTypeEnum BodyType { get; set; }
        public InsuranceProvider InsuranceProvider { get; set; }
        public DateTime RoadTaxExpiredAt { get; set; }
        public DateTime InsuranceExpiredAt { get; set; }
        /// <summary>
        /// CurrentMileage is nullable here although AddCarDTO sends it as a plain double, so code
        /// reading it must handle null; RentalPrice is nullable as well.
        /// </summary>
        public double? CurrentMileage { get; set; }
        public decimal SumInsured { get; set; }
        public decimal? RentalPrice { get; set; }
        public bool IsOTPVerified { get; set; }
        public string RejectReason { get; set; }
        public bool IsHourly { get; set; }
        public bool IsDaily { get; set; }
        public bool IsRushHourBooking { get; set; }
    }
}
