/*
 * Creates the promotions page, whose parameterless constructor only loads its XAML-compiled
 * layout.
 */
using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Voucher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPromotionsPage : ContentPage
    {

        public AllPromotionsPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
