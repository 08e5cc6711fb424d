/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OwnerAcceptBookingPage : ContentPage
	{
		public OwnerAcceptBookingPage()
		{
			// Builds the XAML controls; they are null until this runs.
			InitializeComponent();
		}
	}
}
