/*
 * Plain holder pairing the Photo64 string with a PhotoPurpose value.
 */
namespace LorbeTra.Mobile.ViewModel.Camera
{
    public class CameraPhotoViewModel
    {
        public string Photo64 { get; set; }
        public PhotoPurpose PhotoPurpose { get; set; }
    }
}
