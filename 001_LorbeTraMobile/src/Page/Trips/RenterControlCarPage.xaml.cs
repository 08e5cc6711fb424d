/*
 * A trip page whose only behavior is building its compiled XAML layout when constructed.
 */
using Akavache;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterControlCarPage : ContentPage
    {
        public RenterControlCarPage()
        {
            // Creates the elements defined in markup, so any code that touches them must run after
            // this call.
            InitializeComponent();
        }
    }
}
