/*
 * Holds a captured photo as a Base64 string and the purpose it was taken for, raising a
 * property-change notification only when either value actually changes.
 */
using System;
using FreshMvvm;
using Xamarin.Forms;
using LorbeTra.Mobile.ViewModel.Camera;

namespace LorbeTra.Mobile.PageModel.Camera
{
    public class CameraPageModel : BasePageModel
    {
        private string _photo64;
        private PhotoPurpose _photoPurpose;

        public string Photo64
        {
            get => _photo64;
            set
            {
                // Ordinal comparison treats the strings as equal only when they match character
                // for character, and an equal value skips the notification.
                if (string.Equals(_photo64, value, StringComparison.Ordinal))
                    return;

                _photo64 = value;
                RaisePropertyChanged(nameof(Photo64));
            }
        }

        public PhotoPurpose PhotoPurpose
        {
            get => _photoPurpose;
            set
            {
                if (_photoPurpose == value)
                    return;

                _photoPurpose = value;
                RaisePropertyChanged(nameof(PhotoPurpose));
            }
        }

        public CameraPageModel()
        {

        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // A null argument leaves PhotoPurpose at its default; any other value is unboxed to
            // PhotoPurpose, which throws InvalidCastException when the boxed type does not match.
            if (initData != null)
                this.PhotoPurpose = (PhotoPurpose)initData;
        }
    }
}
