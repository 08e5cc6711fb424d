/*
 * Gives the trip detail page a parameterless constructor that builds its XAML view.
 */
using LorbeTra.Mobile.PageModel.Trips;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripDetailPage
    {
        public TripDetailPage()
        {
            // XAML-named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
