/*
 * A Xamarin.Forms content page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HostAllowTimePage : ContentPage
    {
        public HostAllowTimePage()
        {
            // Builds the XAML-declared controls; they stay unset until this runs.
            InitializeComponent();
        }
    }
}
