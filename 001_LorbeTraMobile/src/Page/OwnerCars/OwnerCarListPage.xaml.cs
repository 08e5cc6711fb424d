/*
 * Code-behind for a XAML content page compiled at build time; its constructor only loads the
 * markup-defined layout.
 */
using FreshMvvm;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OwnerCarListPage : ContentPage {
		
		public OwnerCarListPage() {
			// Named XAML elements stay null until this call builds them.
			this.InitializeComponent();
		}
	}
}
