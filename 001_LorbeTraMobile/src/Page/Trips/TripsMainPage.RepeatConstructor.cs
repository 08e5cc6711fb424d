/*
 * Defines the trips page's parameterless constructor, which builds the page from its compiled
 * XAML.
 */
using LorbeTra.Mobile.PageModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TripsMainPage : ContentPage
	{
		public TripsMainPage()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent();

		}
	}
}
