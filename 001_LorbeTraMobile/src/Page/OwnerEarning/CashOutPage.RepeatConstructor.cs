/*
 * Constructs the cash-out page, loading its layout from the paired XAML markup.
 */
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    public partial class CashOutPage : ContentPage
    {
        public CashOutPage()
        {
            // Named XAML elements stay null until this call creates them.
            this.InitializeComponent();
        }
    }
}
