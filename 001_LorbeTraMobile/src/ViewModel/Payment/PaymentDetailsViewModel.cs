/*
 * Holds the logo and name of one chosen payment option for display.
 */
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class PaymentDetailsViewModel
    {
        public string Logo { get; set; }

        public string Name { get; set; }
    }
}
