/*
 * Plain holder for pickup and drop-off dates alongside the host's available window; no ordering is
 * enforced.
 */
using System;

namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class SelectPeriodViewModel
    {
        public DateTime PickupDate { get; set; }
        public DateTime DropOffDate { get; set; }
        public DateTime HostAvailableTimeFrom { get; set; }
        public DateTime HostAvailableTimeTo { get; set; }
    }
}
