/*
 * A car block entry with separate date and time fields for its start and end. It also carries a
 * second StartTime and EndTime pair.
 */
using System;

namespace LorbeTra.Mobile.DTO.Shared
{
    public class BlockDateTimeDTO
    {
        public int CarBlockDateId { get; set; }
        public DateTime BlockStartDate { get; set; }
        public DateTime BlockEndDate { get; set; }
        public DateTime BlockStartTime { get; set; }
        public DateTime BlockEndTime { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
