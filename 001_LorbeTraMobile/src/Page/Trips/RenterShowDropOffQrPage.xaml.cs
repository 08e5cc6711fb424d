/*
 * Code-behind for a compiled-XAML page whose layout comes entirely from its paired markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class RenterShowDropOffQrPage : ContentPage {

        public RenterShowDropOffQrPage () {
            // Builds the markup's elements; without this call the page shows nothing.
            InitializeComponent ();
        }
    }
}
