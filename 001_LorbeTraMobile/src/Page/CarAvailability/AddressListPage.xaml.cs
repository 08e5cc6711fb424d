/*
 * Code-behind for a XAML page that only builds its markup-defined UI.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddressListPage : ContentPage
	{
		public AddressListPage()
		{
			// Loads the compiled XAML layout; without it the page stays empty.
			InitializeComponent();
		}
	}
}
