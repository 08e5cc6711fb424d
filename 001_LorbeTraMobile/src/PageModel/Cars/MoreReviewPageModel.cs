/*
 * Shows the reviews passed to Init as a List<ReviewViewModel>; any other data leaves Reviews
 * empty, and nothing is loaded on appearance.
 */
using System.Collections.Generic;
using System.Windows.Input;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace LorbeTra.Mobile.PageModel.Cars
{
    public class MoreReviewPageModel : BasePageModel
    {
		private ICommand loadReviewsCommand;
		private bool isRefreshing;

		public ICommand LoadReviewsCommand
		{
			get => loadReviewsCommand; set
			{
				if (Equals(loadReviewsCommand, value)) return;
				loadReviewsCommand = value;


				RaisePropertyChanged("LoadReviewsCommand");
			}
		}
		public bool IsRefreshing
		{
			get => isRefreshing; set
			{
				if (isRefreshing == value) return;
				isRefreshing = value;


				RaisePropertyChanged("IsRefreshing");

			}
		}
		public ObservableCollection<ReviewViewModel> Reviews
		{
			get => reviews; set
			{
				if (Equals(reviews, value)) return;
				reviews = value;


				RaisePropertyChanged("Reviews");

			}
		}


		private ObservableCollection<ReviewViewModel> reviews = new ObservableCollection<ReviewViewModel>();
        

        public MoreReviewPageModel()
        {
		}

		public override void Init(object initData)
		{
			base.Init(initData);

			var list = initData as List<ReviewViewModel>;

			if (list != null)
			{
				LoadReviews(list);
			}
		}

		protected override void ViewIsAppearing(object sender, System.EventArgs e)
		{
			base.ViewIsAppearing(sender, e);

			// First appearance only clears the flag, because the reviews were already set in Init.
			if (IsFirstLoad)
			{
				IsFirstLoad = false;
			}
		}

		private void LoadReviews(List<ReviewViewModel> list)
		{
			// The current collection is emptied before being replaced by a new one built from the
			// list, so views still bound to the old instance also see it cleared. IsRefreshing is
			// raised and lowered around the swap.
			Reviews.Clear();
			IsRefreshing = true;

			Reviews = new ObservableCollection<ReviewViewModel>(list);

			IsRefreshing = false;
		}

	}
}
