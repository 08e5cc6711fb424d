/*
 * Describes one e-wallet choice for binding, with its logo, display name, iPay88 payment id and a
 * selection flag.
 */
using PropertyChanged;
using LorbeTra.Mobile.Enum.ipay88;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class EWalletViewModel
    {
        public string Logo { get; set; }

        public string Name { get; set; }

        public iPay88PaymentIdEnum iPay88PaymentIdEnum { get; set; }

        public bool IsSelected { get; set; }
    }
}
