/*
 * Pairs a display label with its DayOfWeek value and a selection flag for a picker.
 */
using System;
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.General
{
    [AddINotifyPropertyChangedInterface]
    public class DayOfWeekViewModel
    {
        
        public string DisplayValue { get; set; }

        public DayOfWeek ActualValue { get; set; }

        public bool IsSelected { get; set; }
    }
}
