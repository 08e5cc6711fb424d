/*
 * Holds a payment card's entered details, its iPay88 payment id and two derived display values.
 * The border color follows IsSelected, and the image name follows CardType.
 */
using System;
using PropertyChanged;
using LorbeTra.Mobile.Enum.ipay88;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment.Enum;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class CardViewModel
    {
        public iPay88PaymentIdEnum iPay88PaymentIdEnum { get; set; }

        public string CardNumber { get; set; }

        public string CardHolderName { get; set; }

        public string ExpirationDate { get; set; }

        public string CVV { get; set; }

        public CardType CardType { get; set; }

        public bool IsSelected { get; set; }

        public bool IsPrimaryCard { get; set; }

        /// <summary>
        /// Re-evaluated on every read. A selected card gets the primary button color, and an
        /// unselected one gets the secondary entry border color, both taken from Utils.
        /// </summary>
        public Color Color
        {
            get
            {
                return IsSelected ? Utils.GetPrimaryButtonColor() : Utils.GetSecondaryEntryBorderColor();
            }
        }

        /// <summary>
        /// Only Visa maps to "ic_visa". Every other CardType value, whatever it is, shows
        /// "ic_master".
        /// </summary>
        public String Image
        {
            get
            {
                if (CardType == CardType.Visa)
                {
                    return "ic_visa";
                }
                else
                {
                    return "ic_master";
                }
            }
        }
    }
}
