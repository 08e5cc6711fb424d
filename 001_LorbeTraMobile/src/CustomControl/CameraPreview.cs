/*
 * A bindable view that carries a front or rear camera choice and a base64 photo string, and turns
 * three calls into events: TakePhoto raises OnTakePhoto, PhotoTook raises OnPhotoTaken, and Retake
 * raises RetakePhoto. Each call raises its event only when a handler is attached, so with no
 * subscriber it does nothing. Camera is stored through the bindable property system, while Photo64
 * is a plain backing field that raises change notification itself.
 */
using System;
using Xamarin.Forms;

namespace LorbeTra.Mobile.CustomControl
{
    public class CameraPreview : View
    {
        /// <summary>
        /// Binds two-way by default, so a value the view sets flows back to the bound source; an
        /// unset value reads as Rear.
        /// </summary>
        public static readonly BindableProperty CameraProperty = BindableProperty.Create(
           propertyName: nameof(Camera),
           returnType: typeof(CameraOptions),
           declaringType: typeof(CameraPreview),
           defaultValue: CameraOptions.Rear,
           defaultBindingMode: BindingMode.TwoWay);

        public CameraOptions Camera
        {
            get => (CameraOptions)GetValue(CameraProperty);
            set
            {
                // An unchanged value returns early, so neither SetValue nor the explicit
                // notification runs.
                if (Camera == value)
                    return;
                SetValue(CameraProperty, value);
                OnPropertyChanged(nameof(Camera));
            }
        }

        /// <summary>
        /// Raised by TakePhoto.
        /// </summary>
        public event TakePhotoHandler OnTakePhoto;

        /// <summary>
        /// Raised by PhotoTook.
        /// </summary>
        public event PhotoTakenHandler OnPhotoTaken;

        /// <summary>
        /// Raised by Retake.
        /// </summary>
        public event RetakePhotoHandler RetakePhoto;

        public void PhotoTook()
        {
            if (OnPhotoTaken != null)
                OnPhotoTaken(this, EventArgs.Empty);
        }

        private string _photo64;
        public string Photo64
        {
            get => _photo64;
            set
            {
                // Ordinal comparison treats null and empty as different, so going from null to ""
                // still raises a notification.
                if (string.Equals(_photo64, value, StringComparison.Ordinal))
                    return;
                _photo64 = value;
                OnPropertyChanged(nameof(Photo64));
            }
        }

        public void TakePhoto()
        {
            if (OnTakePhoto != null)
                OnTakePhoto(this, EventArgs.Empty);
        }

        public void Retake()
        {
            if (RetakePhoto != null)
                RetakePhoto(this, EventArgs.Empty);
        }

     

        /// <summary>
        /// These delegates have the same signature as EventHandler; handlers receive this view and
        /// EventArgs.Empty.
        /// </summary>
        public delegate void TakePhotoHandler(object sender, EventArgs e);

        public delegate void PhotoTakenHandler(object sender, EventArgs e);

        public delegate void RetakePhotoHandler(object sender, EventArgs e);
    }
}
