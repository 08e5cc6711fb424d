/*
 * Bindable model for a car picture gallery: a collection of image entries plus a single PhotoUrl.
 * Each raises PropertyChanged when replaced with a different value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class MorePicturesCarDetailsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty. Item additions raise the collection's own events, while PropertyChanged
        /// fires only when a different collection instance is assigned.
        /// </summary>
        ObservableCollection<CarImageViewModel> imageUrlList = new ObservableCollection<CarImageViewModel>();
        public ObservableCollection<CarImageViewModel> ImageUrlList
        {
            get { return imageUrlList; }
            set { if (Equals(ImageUrlList, value)) { return; } imageUrlList = value; OnPropertyChanged(); }
        }

        string photoUrl;
        public string PhotoUrl
        {
            get { return photoUrl; }
            set { if (String.Equals(photoUrl, value, StringComparison.Ordinal)) { return; } photoUrl = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
