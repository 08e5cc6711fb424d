using System;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    /// <summary>
    /// One weekday's available hours, in UTC.
    /// </summary>
    public class CarAvailabilityDayOfWeekDTO
    {
        public DayOfWeek DayOfWeek { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
