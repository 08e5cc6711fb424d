/*
 * Constructs the promotions page; the XamlCompilation attribute has Xamarin.Forms compile its XAML
 * layout at build time.
 */
using FFImageLoading;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.ViewModel.Voucher;
using LorbeTra.Mobile.DataStore;
using LorbeTra.Mobile.Page.Trips;
using System.Net.Http;
using Drawing = System.Drawing;

namespace LorbeTra.Mobile.Page.Voucher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPromotionsPage : ContentPage
    {
        public AllPromotionsPage()
        {
            // InitializeComponent builds the XAML-declared controls, so any later code that uses
            // named elements must run after this call.
            InitializeComponent();
        }
    }
}
