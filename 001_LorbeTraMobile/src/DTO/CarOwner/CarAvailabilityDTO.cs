/*
 * An owner's availability settings for one car: optional date and time windows, a recurring time
 * window and the weekdays that apply. The constructor creates the weekday list so it is empty, not
 * null, on a new instance.
 */
using System;
using System.Collections.Generic;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class CarAvailabilityDTO
    {
         public CarAvailabilityDTO()
        {
            DayOfWeeks = new List<DayOfWeek>();
        }
        public int CarId { get; set; }
        public bool IsActiveByDay { get; set; }
        public DateTime? AvailableRecurringTimeFrom { get; set; }
        public DateTime? AvailableReccuringTimeTo { get; set; }
        public DateTime? AvailableDateFrom { get; set; }
        public DateTime? AvailableDateTo { get; set; }
        public DateTime? AvailableTimeFrom { get; set; }
        public DateTime? AvailableTimeTo { get; set; }
        public List<DayOfWeek> DayOfWeeks { get; set; }
    }
}
