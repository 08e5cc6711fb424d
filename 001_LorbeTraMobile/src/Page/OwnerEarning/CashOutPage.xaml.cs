/*
 * A content page whose layout comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashOutPage : ContentPage
    {
        public CashOutPage()
        {
            // Loads the XAML-declared controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
