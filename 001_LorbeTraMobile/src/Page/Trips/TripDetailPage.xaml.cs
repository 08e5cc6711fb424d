/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripDetailPage : ContentPage
    {
        public TripDetailPage()
        {
            // Builds the XAML-declared content; it does not exist before this call.
            InitializeComponent();
        }
    }
}
