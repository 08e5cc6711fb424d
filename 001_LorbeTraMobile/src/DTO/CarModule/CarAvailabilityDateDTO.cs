/*
 * Describes when and where one car can be rented: optional date and time windows, a recurring
 * window, the weekdays that apply, an address, existing future bookings and blocked periods. The
 * constructor creates all three lists, so a fresh instance has empty lists rather than null ones,
 * though any setter can still replace a list with null.
 */
using System;
using System.Collections.Generic;
using LorbeTra.Mobile.DTO.Shared;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarAvailabilityDateDTO
    {
        public CarAvailabilityDateDTO()
        {
            DayOfWeeks = new List<DayOfWeek>();
            FutureBookings = new List<PeriodDTO>();
            BlockDateTimes = new List<BlockDateTimeDTO>();
        }

        public int CarId { get; set; }
        public bool IsActiveByDay { get; set; }
        public DateTime? AvailableRecurringTimeFrom { get; set; }
        public DateTime? AvailableReccuringTimeTo { get; set; }
        public DateTime? AvailableDateFrom { get; set; }
        public DateTime? AvailableDateTo { get; set; }
        public DateTime? AvailableTimeFrom { get; set; }
        public DateTime? AvailableTimeTo { get; set; }
        public string Address { get; set; }
        public List<DayOfWeek> DayOfWeeks { get; set; }
        public List<PeriodDTO> FutureBookings { get; set; }
        public List<BlockDateTimeDTO> BlockDateTimes { get; set; }
    }
}
