/*
 * Plain holder for a from/to date-time range, with no validation.
 */
using System;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class AllowTimeViewModel
    {
        public DateTime DateTimeFrom { get; set; }
        public DateTime DateTimeTo { get; set; }
    }
}
