/*
 * Code-behind for a content page with compiled XAML; the constructor loads the markup and does
 * nothing else.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllRentalListViewItem : ContentPage
    {
        public AllRentalListViewItem()
        {
            InitializeComponent();
        }
    }
}
