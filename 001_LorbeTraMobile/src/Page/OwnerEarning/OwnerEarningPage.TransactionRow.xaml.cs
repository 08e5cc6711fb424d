/*
 * Constructs the page and loads its XAML layout, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerEarningPage : ContentPage
    {
        public OwnerEarningPage()
        {
            // Named XAML elements are only assigned once this call runs.
            InitializeComponent();
        }
    }
}
