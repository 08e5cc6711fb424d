/*
 * Xamarin.Forms content page whose constructor only builds its layout from the page's compiled
 * XAML.
 */
using LorbeTra.Mobile.Templates;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;

namespace LorbeTra.Mobile.Page.Voucher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPromotionsPage : ContentPage
    {
        public AllPromotionsPage()
        {
            // Creates the XAML-declared controls; named elements are null until this call returns.
            InitializeComponent();
        }
    }
}
