/*
 * A bindable view that holds a camera choice, a click command, and two base64 photo strings, one
 * for the current photo and one for submission. Camera goes through the bindable property system
 * with a Rear default and two-way binding. CameraClick, Photo64 and SubmitPhoto64 use plain fields
 * and raise PropertyChanged only when the value actually changes. PictureTaken raises
 * PictureFinished.
 */
using System;
using Xamarin.Forms;

namespace LorbeTra.Mobile.CustomControl
{
    public class CameraView : View
    {
        public static readonly BindableProperty CameraProperty = BindableProperty.Create(
          propertyName: nameof(Camera),
          returnType: typeof(CameraOptions),
          declaringType: typeof(CameraView),
          defaultValue: CameraOptions.Rear,
          defaultBindingMode: BindingMode.TwoWay);

        public CameraOptions Camera
        {
            get => (CameraOptions)GetValue(CameraProperty);
            set
            {
                if (Camera == value)
                    return;
                SetValue(CameraProperty, value);
                OnPropertyChanged(nameof(Camera));
            }
        }

        Command cameraClick;
        public Command CameraClick
        {
            get { return cameraClick; }
            set
            {
                // object.Equals compares the Command instances, so assigning the same instance
                // again neither stores it nor raises a notification.
                if (object.Equals(cameraClick, value))
                    return;
                cameraClick = value;
                OnPropertyChanged(nameof(CameraClick));
            }
        }

        /// <summary>
        /// A parameterless Action, so handlers get no sender or arguments.
        /// </summary>
        public event Action PictureFinished;

        public void PictureTaken()
        {
            // The null-conditional invoke makes the call do nothing when no handler is attached.
            PictureFinished?.Invoke();
        } 

        private string _photo64;
        public string Photo64
        {
            get => _photo64;
            set
            {
                if (string.Equals(_photo64, value, StringComparison.Ordinal))
                    return;
                _photo64 = value;
                OnPropertyChanged(nameof(Photo64));
            }
        }

        private string _submitPhoto64;
        public string SubmitPhoto64
        {
            get => _submitPhoto64;
            set
            {
                // Ordinal equality, so null to "" counts as a change here too.
                if(string.Equals(_submitPhoto64, value, StringComparison.Ordinal)) return;
                _submitPhoto64 = value;
                OnPropertyChanged(nameof(SubmitPhoto64));
            }
        }
    }
}
