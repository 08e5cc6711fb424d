/*
 * Pairs a displayable ImageSource with a MediaFile for one damage photo. Both start null because
 * the constructor sets neither.
 */
using PropertyChanged;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Rental
{

    [AddINotifyPropertyChangedInterface]
    public class CarDamageViewModel
    {
        public ImageSource UploadedMedia { get; set; }

        public Plugin.Media.Abstractions.MediaFile DamagesMedia { get; set; }

        public CarDamageViewModel()
        {
        }
    }
}
