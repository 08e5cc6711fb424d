/*
 * Code-behind whose only work is building the controls declared in its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RentalTripPage
    {
        public RentalTripPage()
        {
            InitializeComponent();
        }
    }
}
