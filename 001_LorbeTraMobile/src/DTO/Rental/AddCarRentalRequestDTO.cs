/*
 * Booking request built on the client: car, user, period, pickup and return methods, fee
 * breakdown, voucher, delivery locations and payment choice. With Newtonsoft.Json, properties
 * marked JsonIgnore stay out of the serialized body. They hold display data only, such as the car
 * address, owner details, host availability and full LocationDTO objects. The chosen locations are
 * submitted through the nullable ids instead.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Enum.ipay88;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class AddCarRentalRequestDTO
    {
        public int CarId { get; set; }
        public string Username { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public CarPickupMethod PickupMethod { get; set; }
        public CarPickupMethod ReturnMethod { get; set; }

        // Total amount
        public decimal PricePerHour { get; set; }
        public decimal RentalFee { get; set; }
        public decimal DeliveryFee { get; set; }
        public decimal TravelPackageFee { get; set; }
        public decimal RushCommissionRate { get; set; }
        public bool IsRushBooking { get; set; }
        public decimal Discount { get; set; }
        public decimal Subtotal { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal Deposit { get; set; }
        /// <summary>
        /// Nullable, so the serialized body can carry null instead of a voucher id.
        /// </summary>
        public int? VoucherId { get; set; }

        public decimal PickupDeliveryFee { get; set; }
        public decimal ReturnDeliveryFee { get; set; }
        /// <summary>
        /// Only these location ids are sent. The matching LocationDTO properties further down are
        /// JsonIgnore and never serialized, so setting them alone changes nothing on the server
        /// side.
        /// </summary>
        public int? CustomerReceiveCarLocationId { get; set; }
        public int? CustomerReturnCarLocationId { get; set; }
        public string ReceiveRemarks { get; set; }
        public string ReturnRemarks { get; set; }

        public iPay88PaymentIdEnum PaymentType { get; set; }
        public PaymentMethod PaymentMethod { get; set; }

        //Non-Submittable values
        [JsonIgnore]
        public string CarAddress { get; set; }
        [JsonIgnore]
        public string PlateNumber { get; set; }
        [JsonIgnore]
        public string CarDisplayName { get; set; }
        [JsonIgnore]
        public string CarCoverPhotoUrl { get; set; }
        [JsonIgnore]
        public string OwnerInitialName { get; set; }
        [JsonIgnore]
        public string OwnerProfileImageUrl { get; set; }
        [JsonIgnore]
        public bool IsCarSelfDeliverOptionEnabled { get; set; }

        [JsonIgnore]
        public DateTime HostAvailableTimeFrom { get; set; }
        [JsonIgnore]
        public DateTime HostAvailableTimeTo { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so packages can be added without a null check.
        /// Unlike its neighbours it has no JsonIgnore, so it is submitted with the request.
        /// </summary>
        public List<VehicleFuelPackageDTO> VechiclePackages { get; set; } = new List<VehicleFuelPackageDTO>();
        /// <summary>
        /// Each location object is created up front, so callers can set its fields directly without
        /// a null check.
        /// </summary>
        [JsonIgnore]
        public LocationDTO CarLocation { get; set; } = new LocationDTO();
        [JsonIgnore]
        public LocationDTO CustomerReceiveCarLocation { get; set; } = new LocationDTO();
        [JsonIgnore]
        public LocationDTO CustomerReturnCarLocation { get; set; } = new LocationDTO();
    }
}
