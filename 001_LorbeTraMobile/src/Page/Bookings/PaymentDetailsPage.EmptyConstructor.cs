/*
 * Gives the payment details page a parameterless constructor that runs no setup, not even
 * InitializeComponent.
 */
using LorbeTra.Mobile.Page;
using LorbeTra.Mobile.PageModel;
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentDetailsPage : ContentPage
	{
		public PaymentDetailsPage()
		{
			
		}
	}
}
