/*
 * A start and end DateTime pair. Nothing here checks that the end comes after the start.
 */
using System;

namespace LorbeTra.Mobile.DTO.Shared
{
    public class PeriodDTO
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
