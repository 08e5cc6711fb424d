/*
 * Xamarin.Forms page whose layout is declared in XAML and compiled at build time.
 */
using LorbeTra.Mobile.PageModel.Voucher;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Voucher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListVoucherPage : ContentPage
    {
        public ListVoucherPage()
        {
            // Creates the controls declared in XAML, which stay unset until this call runs.
            InitializeComponent();
        }
    }
}
