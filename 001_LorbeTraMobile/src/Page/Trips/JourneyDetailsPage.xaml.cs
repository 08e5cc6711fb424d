/*
 * Xamarin.Forms page whose constructor only builds its layout from XAML compiled at build time.
 */
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.ViewModel.Trips;
using Plugin.Connectivity;

namespace LorbeTra.Mobile.Page.Trips {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class JourneyDetailsPage : ContentPage {
        public JourneyDetailsPage () {
            // Named XAML elements stay null until this call runs.
            InitializeComponent ();
        }
    }
}
