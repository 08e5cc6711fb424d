/*
 * Declares no members besides an empty constructor, so it exposes nothing to bind.
 */
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.Trips
{
    [AddINotifyPropertyChangedInterface]
    public class UploadPhotoViewModel
    {
        public UploadPhotoViewModel()
        {
        }
    }
}
