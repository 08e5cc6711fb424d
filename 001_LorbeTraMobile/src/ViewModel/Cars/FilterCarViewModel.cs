/*
 * Holds a car search's filter choices as bindable properties: a collection of selected car types,
 * a set of on/off flags, a price range, transmission flags and a brand. Every setter ignores an
 * unchanged value and otherwise raises PropertyChanged with the property's own name. No setter
 * validates one value or relates it to another.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class FilterCarViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty collection, so SelectedCarTypes is non-null until a caller assigns
        /// null. Adding or removing items raises only the collection's own events, not
        /// PropertyChanged for this property.
        /// </summary>
        ObservableCollection<CarTypeViewModel> selectedCarTypes = new ObservableCollection<CarTypeViewModel>();
        public ObservableCollection<CarTypeViewModel> SelectedCarTypes
        {
            get { return selectedCarTypes; }
            // The static Equals compares this collection type by reference. Assigning a new
            // collection with the same items still raises a change, while reassigning the same
            // instance does not.
            set { if (Equals(SelectedCarTypes, value)) { return; } selectedCarTypes = value; OnPropertyChanged(); }
        }

        bool lorbetraPlusOnly;
        /// <summary>
        /// Each bool filter here is independent, and setting one does not clear another, so
        /// PerHourOnly and PerDayOnly can both be true.
        /// </summary>
        public bool LorbetraPlusOnly
        {
            get { return lorbetraPlusOnly; }
            set { if (lorbetraPlusOnly == value) { return; } lorbetraPlusOnly = value; OnPropertyChanged(); }
        }

        bool instantOnly;
        public bool InstantOnly
        {
            get { return instantOnly; }
            set { if (instantOnly == value) { return; } instantOnly = value; OnPropertyChanged(); }
        }

        bool newOnly;
        public bool NewOnly
        {
            get { return newOnly; }
            set { if (newOnly == value) { return; } newOnly = value; OnPropertyChanged(); }
        }

        bool rushOnly;
        public bool RushOnly
        {
            get { return rushOnly; }
            set { if (rushOnly == value) { return; } rushOnly = value; OnPropertyChanged(); }
        }

        bool perHourOnly;
        public bool PerHourOnly
        {
            get { return perHourOnly; }
            set { if (perHourOnly == value) { return; } perHourOnly = value; OnPropertyChanged(); }
        }

        bool perDayOnly;
        public bool PerDayOnly
        {
            get { return perDayOnly; }
            set { if (perDayOnly == value) { return; } perDayOnly = value; OnPropertyChanged(); }
        }

        bool longTermBookingOnly;
        public bool LongTermBookingOnly
        {
            get { return longTermBookingOnly; }
            set { if (longTermBookingOnly == value) { return; } longTermBookingOnly = value; OnPropertyChanged(); }
        }

        int minPrice;
        /// <summary>
        /// MinPrice and MaxPrice both default to 0 and are stored separately. No check keeps
        /// MinPrice at or below MaxPrice, so a range of 500 to 100 is kept as given.
        /// </summary>
        public int MinPrice
        {
            get { return minPrice; }
            set { if (minPrice == value) { return; } minPrice = value; OnPropertyChanged(); }
        }

        int maxPrice;
        public int MaxPrice
        {
            get { return maxPrice; }
            set { if (maxPrice == value) { return; } maxPrice = value; OnPropertyChanged(); }
        }

        bool isManual;
        /// <summary>
        /// IsManual and IsAuto are separate flags, so both or neither may be set.
        /// </summary>
        public bool IsManual
        {
            get { return isManual; }
            set { if (isManual == value) { return; } isManual = value; OnPropertyChanged(); }
        }

        bool isAuto;
        public bool IsAuto
        {
            get { return isAuto; }
            set { if (isAuto == value) { return; } isAuto = value; OnPropertyChanged(); }
        }

        string selectedBrand;
        public string SelectedBrand
        {
            get { return selectedBrand; }
            // Ordinal comparison, so a brand that differs only in case raises a change. Null is
            // the default and is accepted.
            set { if (String.Equals(selectedBrand, value, StringComparison.Ordinal)) { return; } selectedBrand = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
