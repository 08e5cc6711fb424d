/*
 * One booked interval of a car, from a start time to an end time.
 */
using System;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class BookedTimeDTO
    {
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
    }
}
