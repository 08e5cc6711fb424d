using System;
using System.Collections.Generic;
using System.ComponentModel;
using PropertyChanged;
using LorbeTra.Mobile.Resources.Language;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    /// <summary>
    /// Block dates and block times are kept in separate DateTime fields. DayofWeeks starts null.
    /// DisplayDayofWeeks is set from outside and is not derived from DayofWeeks. Coordinates are
    /// decimal here, not nullable double as in AddressViewModel.
    /// </summary>
    public class CarAvailabilityViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Day Of Weeks
        /// </summary>
        public List<DayOfWeek> DayofWeeks { get; set; }

        /// <summary>
        /// Car Block Date ID
        /// </summary>
        public int CarBlockDateId { get; set; }

        /// <summary>
        /// Start Date for the block
        /// </summary>
        public DateTime BlockStartDate { get; set; }

        /// <summary>
        /// Finish Date For the block
        /// </summary>
        public DateTime BlockEndDate { get; set; }

        /// <summary>
        /// Block Start Time
        /// </summary>
        public DateTime BlockStartTime { get; set; }

        /// <summary>
        /// Block End Time until this time car can't be reserved
        /// </summary>
        public DateTime BlockEndTime { get; set; }

        /// <summary>
        /// Lending Start Time
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Lending End Time
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Display Day of Weeks 
        /// </summary>
        public string DisplayDayofWeeks { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Longtitude
        /// </summary>
        public decimal Longtitude { get; set; }

        /// <summary>
        /// latitude
        /// </summary>
        public decimal Latitude { get; set; }

        /// <summary>
        /// Raised by PropertyChanged.Fody when any property is set, so bound views refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
