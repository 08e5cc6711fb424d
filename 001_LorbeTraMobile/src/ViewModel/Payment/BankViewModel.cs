/*
 * Describes one bank choice for binding, with its logo, display name, a selection flag and its
 * iPay88 payment id.
 */
using PropertyChanged;
using LorbeTra.Mobile.Enum.ipay88;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class BankViewModel
    {
        public string Logo { get; set; }

        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public iPay88PaymentIdEnum iPay88PaymentIdEnum { get; set; }
    }
}
