/*
 * Bindable feature entry with an id, an image, a name and a selection flag. A view can toggle
 * IsSelected and be notified through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class FeaturesViewModel : INotifyPropertyChanged
    {
        int id;
        public int Id
        {
            get { return id; }
            set { if (id == value) { return; } id = value; OnPropertyChanged(); }
        }

        string imageUrl;
        public string ImageUrl
        {
            get { return imageUrl; }
            // The ordinal comparison treats strings that differ only in case as different, so such
            // a change is announced.
            set { if (String.Equals(imageUrl, value, StringComparison.Ordinal)) { return; } imageUrl = value; OnPropertyChanged(); }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { if (String.Equals(name, value, StringComparison.Ordinal)) { return; } name = value; OnPropertyChanged(); }
        }

        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            // Assigning the current value again raises nothing, which keeps two-way bindings from
            // echoing the change back.
            set { if (isSelected == value) { return; } isSelected = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
