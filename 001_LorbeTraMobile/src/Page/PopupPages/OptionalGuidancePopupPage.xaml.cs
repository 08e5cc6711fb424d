/*
 * Lets a caller await whether the user pressed this popup's button before it closed. OnAppearing
 * creates a new completion source, the button sets ReturnResult to true and pops the page, and
 * OnDisappearing completes PopupClosedTask with ReturnResult.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.PopupPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OptionalGuidancePopupPage : PopupPage
	{
		TaskCompletionSource<bool> _taskCompletionSource;

		/// <summary>
		/// Read this only after OnAppearing has run.
		/// </summary>
		public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

		bool returnResult;
		public bool ReturnResult
		{
			get
			{
				return returnResult;
			}

			set
			{
				if (returnResult == value)
					return;

				returnResult = value;

				OnPropertyChanged(nameof(ReturnResult));

			}
		}
		
		public OptionalGuidancePopupPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			ContentGrid.WidthRequest = PopupPageSize.MediumWidth;
			_taskCompletionSource = new TaskCompletionSource<bool>();
			BindingContext = this;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// The result is false if the popup closes without Button_Clicked running first.
			_taskCompletionSource?.SetResult(ReturnResult);
		}


		public async void Button_Clicked(object sender, EventArgs e)
		{
			ReturnResult = true;
			await PopupNavigation.Instance.PopAsync();
		}
	}
}
