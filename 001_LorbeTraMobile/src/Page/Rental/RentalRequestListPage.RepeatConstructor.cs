/*
 * Constructs the rental request list page, loading its layout from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RentalRequestListPage : ContentPage
	{
		public RentalRequestListPage()
		{
			// Creates the controls declared in the page's XAML; they don't exist before this call.
			InitializeComponent();
		}
	}
}
