/*
 * Opens an image gallery at a chosen photo. Init copies the image list from a
 * MorePicturesCarDetailsViewModel and sets CurrentIndex to the position of the image whose URL
 * equals its PhotoUrl. Change notifications go through this class's own PropertyChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.ViewModel.Cars;


namespace LorbeTra.Mobile.PageModel.Cars
{
    public class MorePicturesCarDetailsPageModel : BasePageModel, INotifyPropertyChanged
    {
		int _currentIndex;

		public event PropertyChangedEventHandler PropertyChanged;

		public ObservableCollection<CarImageViewModel> _carImages
		{

			get => carImages;
			set
			{
				if (Equals(_carImages, value))
					return;
				carImages = value;

				OnPropertyChanged();
			}
		}
        
        public  int CurrentIndex
		{
			get => _currentIndex;
			set
			{
				if (_currentIndex == value) return;

				_currentIndex = value;
				OnPropertyChanged();
			}
		}

		private ObservableCollection<CarImageViewModel> carImages = new ObservableCollection<CarImageViewModel>();

		public override void Init(object data)
		{
			base.Init(data);
			if (data != null && data is MorePicturesCarDetailsViewModel)
			{
				MorePicturesCarDetailsViewModel moreCar = (MorePicturesCarDetailsViewModel)data;

                List<CarImageViewModel> _moreCarList = moreCar.ImageUrlList.ToList<CarImageViewModel>();
                String imageUrl = moreCar.PhotoUrl;

                // Assigning through the property raises a change for _carImages via
                // OnPropertyChanged, which takes the caller's member name.
                _carImages = new ObservableCollection<CarImageViewModel>(_moreCarList);

				var x = _carImages.Where(i => i.ImageUrl == imageUrl).FirstOrDefault();

				// FirstOrDefault gives null when no URL matches, and IndexOf then returns -1. With
				// images A, B, C and PhotoUrl equal to B's URL, CurrentIndex becomes 1.
				CurrentIndex = _carImages.IndexOf(x);
			}

		}

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

}
