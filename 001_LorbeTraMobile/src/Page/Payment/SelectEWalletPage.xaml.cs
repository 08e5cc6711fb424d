/*
 * A Xamarin.Forms content page whose visual layout comes entirely from its XAML, compiled at build
 * time.
 */
using LorbeTra.Mobile.PageModel.Payment;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectEWalletPage : ContentPage
	{
		public SelectEWalletPage ()
		{
			// Loads the XAML layout; without this call the page would show nothing.
			InitializeComponent ();
		}
	}
}
