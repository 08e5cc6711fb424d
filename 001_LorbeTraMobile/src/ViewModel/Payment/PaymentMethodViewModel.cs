/*
 * Describes one payment method row. The two layout flags are separate booleans, and nothing here
 * keeps them exclusive.
 */
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class PaymentMethodViewModel
    {
        public string Image { get; set; }
        
        public string DisplayName { get; set; }
        
        public bool IsSelected { get; set; }
        
        public bool IsCardLayout { get; set; }

        public bool IsWalletOrBankLayout { get; set; }

        /// <summary>
        /// Starts non-null, so bindings into its Logo and Name always have an object to read.
        /// </summary>
        public PaymentDetailsViewModel SelectedObject { get; set; } = new PaymentDetailsViewModel();
    }
}
