/*
 * Displays a camera preview, shows the captured photo in its place, and returns the confirmed
 * photo to the previous page model. The constructor subscribes to the control's PictureFinished,
 * which swaps the preview for the still image and reveals the retake and confirm buttons. Retake
 * restores the preview layout, and Confirm copies the control's submit photo into the page model
 * before popping the page.
 */
using System;
using System.IO;
using LorbeTra.Mobile.CustomControl;
using LorbeTra.Mobile.PageModel.Camera;
using LorbeTra.Mobile.ViewModel.Camera;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Camera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraPage : ContentPage
    {
        public CameraPage()
        {
            InitializeComponent();
            // Without this subscription, a capture would leave the preview showing and the retake
            // and confirm buttons hidden.
            cp.PictureFinished += OnPictureFinished;
        }

        private void OnCameraClicked(object sender, EventArgs e)
        {
            cp.CameraClick.Execute(null);
        }

        private void OnPictureFinished()
        {
            cakeRetake.IsVisible = true;
            cakeConfirm.IsVisible = true;
            cp.IsVisible = false;
            // The lambda decodes Photo64 from base64 each time the image source opens its stream.
            PhotoCaptured.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(cp.Photo64)));
            PhotoCaptured.IsVisible = true;
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // The take-photo button stays hidden until Retake_Tapped shows it again.
            cakeTakePhoto.IsVisible = false;
            cp.CameraClick.Execute(null);
        }

        #region Retake btn clicked

        private void Retake_Tapped(object sender, EventArgs e)
        {
            cp.IsVisible = true;
            PhotoCaptured.IsVisible = false;
            cakeRetake.IsVisible = false;
            cakeConfirm.IsVisible = false;
            cakeTakePhoto.IsVisible = true;
        }

        #endregion

        #region Confirm btn clicked

        private void Confirm_Tapped(object sender, EventArgs e)
        {
            var _bindingContext = BindingContext as CameraPageModel;
            // Confirm takes SubmitPhoto64, not the Photo64 that the preview displayed.
            _bindingContext.Photo64 = cp.SubmitPhoto64;
            var _cameraVM = new CameraPhotoViewModel
            {
                Photo64 = _bindingContext.Photo64,
                PhotoPurpose = _bindingContext.PhotoPurpose
            };
            // The view model built from the page model's photo and purpose is the data handed back
            // with the pop.
            _bindingContext.CoreMethods.PopPageModel(_cameraVM, false, true);
        }

        #endregion

        #region Events

        public static event EventHandler<ImageSource> PhotoCapturedEvent;
        #endregion
    }
}
