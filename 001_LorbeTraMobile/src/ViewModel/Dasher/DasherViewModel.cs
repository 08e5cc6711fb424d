/*
 * Holds a dasher's image address, name and phone number as bindable properties with change
 * notification.
 */
using System.ComponentModel;
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.Dasher
{
    public class DasherViewModel : INotifyPropertyChanged
    {
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Required by INotifyPropertyChanged; bindings subscribe here for property updates.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
