/*
 * Declares the rental session page as a partial ContentPage whose XAML is compiled at build time.
 */
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using rtnt = Rg.Plugins.Popup.Services.PopupNavigation;

namespace LorbeTra.Mobile.Page.Rental
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RentalSessionPage : ContentPage
	{
		/// <summary>
		/// Public and writable, so code outside the page can read or reassign this image.
		/// </summary>
		public Image _downArrow;
	}
}
