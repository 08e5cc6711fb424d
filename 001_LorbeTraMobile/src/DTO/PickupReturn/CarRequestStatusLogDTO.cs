/*
 * Holds a single timestamp for one car request status log entry.
 */
using System;

namespace LorbeTra.Mobile.DTO.PickupReturn
{
    public class CarRequestStatusLogDTO
    {
        public DateTime StatusDateTime { get; set; }
    }
}
