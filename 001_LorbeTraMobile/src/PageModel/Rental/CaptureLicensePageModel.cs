/*
 * Backs a page where the renter photographs the front and back of a driving license before a
 * rental starts. Each upload command checks photo permission, takes a photo, keeps the MediaFile
 * and exposes an ImageSource preview for binding. The clear commands drop both the file and the
 * preview. StartRentalCommand goes ahead only when both media fields are set and the user
 * confirms, and then passes the Rental trip to RentalSessionPageModel. All five commands share the
 * base IsPressEnabled flag so taps are ignored while another action holds it.
 */
using FreshMvvm;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class CaptureLicensePageModel : BasePageModel
    {
        ICommand _uploadFrontLicenseCommand;
        ICommand _uploadBackLicenseCommand;
        ICommand _clearFrontLicenseCommand;
        ICommand _clearBackLicenseCommand;
        ICommand _startRentalCommand;
        ImageSource _uploadedFrontLicense;
        /// <summary>
        /// The captured front photo. StartRentalAsync treats a non-null value as uploaded;
        /// UploadedFrontLicense is only the preview shown on screen.
        /// </summary>
        MediaFile _frontLicenseMedia;
        ImageSource _uploadedBackLicense;
        MediaFile _backLicenseMedia;

        public ICommand UploadFrontLicenseCommand
        {
            get => _uploadFrontLicenseCommand;
            set
            {
                if (Equals(_uploadFrontLicenseCommand, value))
                {
                    return;
                }
                _uploadFrontLicenseCommand = value;
                RaisePropertyChanged(nameof(UploadFrontLicenseCommand));
            }
        }

        public ICommand UploadBackLicenseCommand
        {
            get => _uploadBackLicenseCommand;
            set
            {
                if (Equals(_uploadBackLicenseCommand, value))
                {
                    return;
                }
                _uploadBackLicenseCommand = value;
                RaisePropertyChanged(nameof(UploadBackLicenseCommand));
            }
        }

        public ICommand ClearFrontLicenseCommand
        {
            get => _clearFrontLicenseCommand;
            set
            {
                if (Equals(_clearFrontLicenseCommand, value))
                {
                    return;
                }
                _clearFrontLicenseCommand = value;
                RaisePropertyChanged(nameof(ClearFrontLicenseCommand));
            }
        }

        public ICommand ClearBackLicenseCommand
        {
            get => _clearBackLicenseCommand;
            set
            {
                if (Equals(_clearBackLicenseCommand, value))
                {
                    return;
                }
                _clearBackLicenseCommand = value;
                RaisePropertyChanged(nameof(ClearBackLicenseCommand));
            }
        }

        public ICommand StartRentalCommand
        {
            get => _startRentalCommand;
            set
            {
                if (Equals(_startRentalCommand, value))
                {
                    return;
                }
                _startRentalCommand = value;
                RaisePropertyChanged(nameof(StartRentalCommand));
            }
        }

        public ImageSource UploadedFrontLicense
        {
            get => _uploadedFrontLicense;
            set
            {
                if (Equals(_uploadedFrontLicense, value))
                {
                    return;
                }
                _uploadedFrontLicense = value;
                RaisePropertyChanged(nameof(UploadedFrontLicense));
            }
        }

        public ImageSource UploadedBackLicense
        {
            get => _uploadedBackLicense;
            set
            {
                if (Equals(_uploadedBackLicense, value))
                {
                    return;
                }
                _uploadedBackLicense = value;
                RaisePropertyChanged(nameof(UploadedBackLicense));
            }
        }

        /// <summary>
        /// Starts as an empty trip so bindings have an object before Init runs. It is replaced only
        /// when Init receives a TripViewModel.
        /// </summary>
        TripViewModel _rental = new TripViewModel();
        public TripViewModel Rental
        {
            get => _rental;
            set
            {
                if (Equals(_rental, value))
                {
                    return;
                }
                _rental = value;
                RaisePropertyChanged(nameof(Rental));
            }
        }

        /// <summary>
        /// Each command wraps an async method in a lambda that Command does not await. Overlapping
        /// taps are therefore refused inside each method through IsPressEnabled, not by the command
        /// itself.
        /// </summary>
        public CaptureLicensePageModel()
        {
            UploadFrontLicenseCommand = new Command(async () => await UploadFrontLicenseAsync());
            UploadBackLicenseCommand = new Command(async () => await UploadBackLicenseAsync());
            ClearFrontLicenseCommand = new Command(async () => await ClearFrontLicenseAsync());
            ClearBackLicenseCommand = new Command(async () => await ClearBackLicenseAsync());
            StartRentalCommand = new Command(async () => await StartRentalAsync());
        }

        public override async void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                // Any other initData type is ignored, and the default empty Rental stays.
                if ((initData as TripViewModel) is TripViewModel rental)
                {
                    Rental = rental;
                }
            }
        }

        /// <summary>
        /// The gates run in order. A busy tap is ignored. A missing photo shows an alert without
        /// taking the lock. The lock is then taken for the confirmation, and a cancel releases it.
        /// On confirm, Rental is pushed to the session page, and the lock is released once the push
        /// completes.
        /// </summary>
        async Task StartRentalAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            if (_frontLicenseMedia == null || _backLicenseMedia == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseUploadRequiredPhotos, "Ok", false);
                return;
            }

            IsPressEnabled = false;

            if (!(await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.SuretoEnd, AppResources.EnsureUploadedNecassaryPhoto, AppResources.Confirm, AppResources.Cancel)))
            {
                IsPressEnabled = true;
                return;
            }

            await CoreMethods.PushPageModel<RentalSessionPageModel>(Rental);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Clearing both the media and the preview makes StartRentalAsync ask for a new back photo.
        /// The lock is taken and released without any await in between, so it only serves to refuse
        /// a tap while another action holds it.
        /// </summary>
        async Task ClearBackLicenseAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            _backLicenseMedia = null;
            UploadedBackLicense = null;
            IsPressEnabled = true;
        }

        async Task ClearFrontLicenseAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            _frontLicenseMedia = null;
            UploadedFrontLicense = null;
            IsPressEnabled = true;
        }

        /// <summary>
        /// Permission is checked before the busy flag, so a denied permission returns without
        /// locking. A null photo result leaves any earlier front photo and preview in place.
        /// </summary>
        async Task UploadFrontLicenseAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            var media = await Utils.TakePhotoAsync(false);
            if (media != null)
            {
                _frontLicenseMedia = media;
                // The lambda reads _frontLicenseMedia each time the image asks for a stream. It
                // opens the file held in the field at that moment, not one fixed when this line
                // runs.
                UploadedFrontLicense = ImageSource.FromStream(() => _frontLicenseMedia.GetStreamWithImageRotatedForExternalStorage());
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Same flow as UploadFrontLicenseAsync, but for the back side, filling _backLicenseMedia
        /// and UploadedBackLicense.
        /// </summary>
        async Task UploadBackLicenseAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            var media = await Utils.TakePhotoAsync(false);
            if (media != null)
            {
                _backLicenseMedia = media;
                UploadedBackLicense = ImageSource.FromStream(() => _backLicenseMedia.GetStreamWithImageRotatedForExternalStorage());
            }
            IsPressEnabled = true;
        }
    }
}
