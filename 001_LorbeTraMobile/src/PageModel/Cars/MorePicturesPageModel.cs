/*
 * Shows a car's photos grouped by main type. Init sorts the received list by MainType, and
 * GroupImage builds one CarImageGroup per MainType with its images ordered by Type. Selecting an
 * image pushes a popup page for that photo URL onto the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Cars
{
    public class MorePicturesPageModel : BasePageModel
    {
		private ICommand popImageCommand;

		public ICommand PopImageCommand
		{
			get => popImageCommand; set
			{
				if (Equals(popImageCommand, value)) return;
				popImageCommand = value;


				RaisePropertyChanged("PopImageCommand");
			}
		}
		public System.Collections.ObjectModel.ObservableCollection<CarImageViewModel> CarImages
		{
			get => _carImages; set
			{
				if (Equals(CarImages, value)) return;
				_carImages = value;


				RaisePropertyChanged("CarImages");
			}
		}

		public System.Collections.ObjectModel.ObservableCollection<CarImageGroup> CarImagesGroup
		{
			get => _carImagesGroup; set
			{
				if (Equals(CarImagesGroup, value)) return;
				_carImagesGroup = value;


				RaisePropertyChanged("CarImagesGroup");
			}
		}

		private System.Collections.ObjectModel.ObservableCollection<CarImageViewModel> _carImages = new System.Collections.ObjectModel.ObservableCollection<CarImageViewModel>();
		private System.Collections.ObjectModel.ObservableCollection<CarImageGroup> _carImagesGroup = new System.Collections.ObjectModel.ObservableCollection<CarImageGroup>();

		public MorePicturesPageModel()
        {
			// The command parameter is used as text via ToString, so it must be non-null.
			PopImageCommand = new Command<object>(async (imageUrl) => await PopImageAsync(imageUrl.ToString(), CarImages));
		}

        public override void Init(object data)
        {
			base.Init(data);

            // Data that is not a List<CarImageViewModel> leaves both collections empty.
            var images = data as List<CarImageViewModel>;

            if (images != null)
            {
				CarImages = new System.Collections.ObjectModel.ObservableCollection<CarImageViewModel>(images.OrderBy(x => x.MainType));
				GroupImage(CarImages);
			}
        }

		private void GroupImage(System.Collections.ObjectModel.ObservableCollection<CarImageViewModel> images)
        {
			var _results = new System.Collections.ObjectModel.ObservableCollection<CarImageGroup>();

			// GroupBy keeps first-appearance order, and the list is already sorted by MainType, so
			// groups come out in MainType order. For example, MainTypes [2,1,2] sort to [1,2,2]
			// and give group 1, then group 2.
			foreach (var group in images.GroupBy(x => x.MainType).ToList())
			{
				_results.Add(new CarImageGroup(group.Key,
					(from o in @group
					 orderby o.Type
					 select o).ToList()));

			}

			// The grouped collection is assigned in one step, so bindings get a single
			// CarImagesGroup change.
			CarImagesGroup = _results;
		}
        private async Task PopImageAsync(string photoUrl, System.Collections.ObjectModel.ObservableCollection<CarImageViewModel> CarImages)
        {
			await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }
    }
}
