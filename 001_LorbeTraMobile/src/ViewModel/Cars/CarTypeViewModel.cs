/*
 * Pairs a car type name with an IsSelected flag, giving one toggleable entry whose changes
 * bindings can observe through PropertyChanged.
 */
using System.ComponentModel;
using PropertyChanged;
using LorbeTra.Mobile.Resources.Language;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class CarTypeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Car type
        /// </summary>
        public string CarType { get; set; }

        /// <summary>
        /// IS Selected
        /// </summary>
        public bool IsSelected { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
