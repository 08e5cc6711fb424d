/*
 * Bindable from/to time pair. Each setter raises PropertyChanged only when the new value differs
 * from the stored one.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class TimeViewModel : INotifyPropertyChanged
    {
        DateTime timeFrom;
        public DateTime TimeFrom
        {
            get { return timeFrom; }
            // DateTime equality compares ticks only. A value that differs just in Kind is treated
            // as unchanged and raises no notification.
            set { if (DateTime.Equals(timeFrom, value)) { return; } timeFrom = value; OnPropertyChanged(); }
        }

        DateTime timeTo;
        public DateTime TimeTo
        {
            get { return timeTo; }
            set { if (DateTime.Equals(timeTo, value)) { return; } timeTo = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
