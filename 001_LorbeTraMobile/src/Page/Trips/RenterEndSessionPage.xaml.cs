/*
 * Xamarin.Forms page whose code-behind exposes its XAML-named map control through a public field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterEndSessionPage : ContentPage
    {
        public Xamarin.Forms.GoogleMaps.Map _map;

        public RenterEndSessionPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which loads the XAML and sets the map field this
            // copies.
            _map = map;
        }
    }
}
