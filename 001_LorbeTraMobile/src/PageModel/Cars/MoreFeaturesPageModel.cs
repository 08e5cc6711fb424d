/*
 * Copies the feature list passed to Init and shows it in Features on first appearance, raising
 * IsRefreshing around the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;
using LorbeTra.Mobile.ViewModel.Cars;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.DTO.CarModule;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Cars
{
    /// <summary>
    /// Shows the car's features handed over in Init; nothing is fetched.
    /// </summary>
    public class MoreFeaturesPageModel : BasePageModel
    {
		private ICommand loadFeaturesListCommand;
		private bool isRefreshing;

		public ICommand LoadFeaturesListCommand
		{
			get => loadFeaturesListCommand; set
			{
				if (Equals(loadFeaturesListCommand, value)) return;
				loadFeaturesListCommand = value;


				RaisePropertyChanged("LoadFeaturesListCommand");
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

		public ObservableCollection<FeaturesViewModel> Features
		{
			get => reviews; set
			{
				if (Equals(reviews, value)) return;
				reviews = value;


				RaisePropertyChanged("Features");

			}
		}

		private ObservableCollection<FeaturesViewModel> reviews = new ObservableCollection<FeaturesViewModel>();
		private IEnumerable<FeaturesViewModel> carFeatures = new List<FeaturesViewModel>();

		public MoreFeaturesPageModel()
        {
			LoadFeaturesListCommand = new Command(async () => await LoadFeaturesListAsync());
		}

		public override void Init(object initData)
		{
			base.Init(initData);

			// Only an IEnumerable<FeaturesViewModel> is accepted, and ToList copies it so later
			// changes to the caller's sequence do not reach this page. Any other data leaves the
			// list empty.
			if (initData is IEnumerable<FeaturesViewModel> list)
				carFeatures = list.ToList();
		}

		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);

			if (IsFirstLoad)
			{	
					// Runs once, on first appearance, after Init has stored the features.
					LoadFeaturesListCommand.Execute(null);
				IsFirstLoad = false;
			}
		}

		/// <summary>
		/// There is no await inside, so this completes synchronously. Features is emptied and
		/// refilled item by item, raising a change for each add, while IsRefreshing is true.
		/// </summary>
		async Task LoadFeaturesListAsync()
		{
			IsRefreshing = true;
			Features.Clear();

			foreach (var feature in carFeatures)
				Features.Add(feature);

			IsRefreshing = false;
		}

	}

    

}
