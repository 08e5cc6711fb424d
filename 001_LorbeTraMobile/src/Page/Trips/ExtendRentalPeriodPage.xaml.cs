/*
 * Code-behind for a Xamarin.Forms content page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendRentalPeriodPage : ContentPage
    {
        public ExtendRentalPeriodPage()
        {
            // Creates the controls declared in the XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
