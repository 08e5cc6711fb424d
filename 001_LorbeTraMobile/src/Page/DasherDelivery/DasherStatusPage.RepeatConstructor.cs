/*
 * Supplies the parameterless constructor for a compiled XAML content page, which loads the layout
 * defined in its markup.
 */
using System.Runtime.CompilerServices;
using Syncfusion.XForms.Buttons;
using LorbeTra.Mobile.PageModel.DasherDelivery;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.DasherDelivery
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DasherStatusPage : ContentPage
	{
		public DasherStatusPage()
		{
			// Named XAML elements stay null until this call builds the page.
			InitializeComponent();
		}
	}
}
