/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EarningDetailsPage : ContentPage
    {
        public EarningDetailsPage()
        {
            // Builds the XAML layout; named elements exist only after this.
            InitializeComponent();
        }
    }
}
