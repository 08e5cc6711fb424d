/*
 * An owner's full availability update for one car: optional available date and time windows, one
 * block period with its id, the day-based flag, location id, self-delivery flag and per-weekday
 * entries. The constructor creates the weekday list empty.
 */
using System;
using System.Collections.Generic;
using LorbeTra.Mobile.DTO.Shared;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class UpdateCarRentalAvailabilityDTO
    {
        public UpdateCarRentalAvailabilityDTO()
        {
          CarAvailabilityDayOfWeekList = new List<CarAvailabilityDayOfWeekDTO>();
        }
        public string CarOwnerUsername { get; set; }
        public int CarId { get; set; }
        public int CarBlockDateId { get; set; }
        public DateTime? AvailableStartDate { get; set; }
        public DateTime? AvailableEndDate { get; set; }
        public DateTime? AvailableStartTime { get; set; }
        public DateTime? AvailableEndTime { get; set; }
        /// <summary>
        /// The block dates and times are not nullable, so an instance with no block set still holds
        /// DateTime's default value in each of them.
        /// </summary>
        public DateTime BlockStartDate { get; set; }
        public DateTime BlockEndDate { get; set; }
        public DateTime BlockStartTime { get; set; }
        public DateTime BlockEndTime { get; set; }
        public bool IsActiveByDay { get; set; }
        public int LocationId { get; set; }
        public bool IsSelfDeliverEnabled { get; set; }

        public List<CarAvailabilityDayOfWeekDTO> CarAvailabilityDayOfWeekList { get; set; }
    }

}
