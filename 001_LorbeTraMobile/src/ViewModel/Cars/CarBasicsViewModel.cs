/*
 * Holds one selectable option: a raw Value, its display text in FormattedValue, and an IsSelected
 * flag that bound views can follow.
 */
using System.ComponentModel;
using PropertyChanged;
using LorbeTra.Mobile.Resources.Language;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class CarBasicsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Formatted Value
        /// </summary>
        public string FormattedValue { get; set; }

        /// <summary>
        /// Is Selected
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Declared to meet INotifyPropertyChanged so bindings can subscribe.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
