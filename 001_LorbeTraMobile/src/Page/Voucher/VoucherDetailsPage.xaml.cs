/*
 * Code-behind for a Xamarin.Forms page whose visible content is defined entirely in its paired
 * XAML.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Voucher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoucherDetailsPage : ContentPage
    {
        public VoucherDetailsPage()
        {
            // Builds the page from the XAML; elements named in the XAML stay null until this runs.
            InitializeComponent();
        }
    }

}
