/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingSummaryPage : ContentPage
    {
        public BookingSummaryPage()
        {
            // Builds the XAML layout; named XAML elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
