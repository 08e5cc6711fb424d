using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
	/// <summary>
	/// Code behind for advance filter page
	/// </summary>
	public partial class AdvanceFilterPage : ContentPage
	{
        /// <summary>
        /// Loads the page layout at runtime and resolves its named elements
        /// </summary>
		private void __InitComponentRuntime()
		{
            // The layout must be loaded before the lookups below; FindByName searches the loaded
            // layout, so calling it earlier finds nothing.
            this.LoadFromXaml(typeof(AdvanceFilterPage));
            // Names must match the x:Name values in the layout exactly, or the field stays null.
            RangeSlider = this.FindByName<RangeSlider>("RangeSlider");
            carTypeLayout = this.FindByName<FlexLayout>("carTypeLayout");
		}
	}
}
