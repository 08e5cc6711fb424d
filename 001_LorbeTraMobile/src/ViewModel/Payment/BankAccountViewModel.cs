/*
 * Holds one bank account for binding: ids and raw fields are plain settable properties, while
 * MaskAccName and BankAccStatusColor are computed from AccName and Status on every read. The Fody
 * attribute adds property-change notification.
 */
using PropertyChanged;
using LorbeTra.Mobile.Enum;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Payment
{
    [AddINotifyPropertyChangedInterface]
    public class BankAccountViewModel
    {

        public int Id { get; set; }


        public BankViewModel Bank { get; set; }

        public string AccName { get; set; }

        /// <summary>
        /// Keeps the first three characters and replaces each later one with '*', so "ABCDEFG"
        /// becomes "ABC****" and names of three characters or fewer come back unchanged. AccName
        /// must be set first, because a null value makes ToCharArray throw.
        /// </summary>
        public string MaskAccName
        {
            get
            {
                var arr = AccName.ToCharArray();
                for (int i = 3; i < arr.Length; i++)
                {
                    arr[i] = '*';
                }
                return new string(arr);
            }
        }

        public Plugin.Media.Abstractions.MediaFile BankStatementMedia { get; set; }

        public string BankStatementUrl { get; set; }



        public string AccNo { get; set; }

        public bool IsSelected { get; set; }

        public BankAccountStatus Status { get; set; }

        /// <summary>
        /// Pending and Verified each get their own hex color, and every other status falls through
        /// to the last one.
        /// </summary>
        public Color BankAccStatusColor
        {
            get
            {
                if (Status == BankAccountStatus.Pending)
                {
                    return Color.FromHex("#F9E074");
                }
                else if (Status == BankAccountStatus.Verified)
                {
                    return Color.FromHex("#19EC85");
                }
                else
                {
                    return Color.FromHex("#EF5455");
                }
            }
        }
    }
}
