/*
 * Pairs a displayable ImageSource with a MediaFile for one complaint photo. Both start null
 * because the constructor sets neither.
 */
using PropertyChanged;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Rental
{
    [AddINotifyPropertyChangedInterface]
    public class ComplaintPhotoViewModel
    {
        public ComplaintPhotoViewModel()
        {
        }

        public ImageSource MyImageSource { get; set; }

        public Plugin.Media.Abstractions.MediaFile MyMediaFile { get; set; }
    }
}
