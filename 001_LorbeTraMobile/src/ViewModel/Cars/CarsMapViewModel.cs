/*
 * Holds the device's GPS Location alongside an observable list of cars, so adding or removing a
 * CarViewModel notifies bound views.
 */
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class CarsMapViewModel
    {
        /// <summary>
        /// Current Location (Gps Position)
        /// </summary>
        public Location CurrentLocation { get; set; }

        /// <summary>
        /// Cars
        /// </summary>
        public ObservableCollection<CarViewModel> Cars { get; set; } = new ObservableCollection<CarViewModel>();
    }
}
