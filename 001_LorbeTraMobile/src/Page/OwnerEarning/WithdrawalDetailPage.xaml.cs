/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawalDetailPage : ContentPage
    {
        public WithdrawalDetailPage()
        {
            // Builds the controls the XAML declares; nothing else is set up in this constructor.
            InitializeComponent();
        }
    }
}
