/*
 * Xamarin.Forms page whose UI comes entirely from its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripStatusPage : ContentPage
    {
        public TripStatusPage()
        {
            // Builds the XAML-declared controls; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
