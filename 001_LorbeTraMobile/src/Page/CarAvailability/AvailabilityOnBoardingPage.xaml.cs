/*
 * Code-behind for a Xamarin.Forms content page with build-time-compiled XAML; the constructor only
 * loads the declared layout.
 */
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;

namespace LorbeTra.Mobile.Page.CarAvailability
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AvailabilityOnBoardingPage : ContentPage
	{
		public AvailabilityOnBoardingPage()
		{
			// Builds the controls declared in XAML; named elements stay null until this call
			// returns.
			InitializeComponent();
		}
	}
}
