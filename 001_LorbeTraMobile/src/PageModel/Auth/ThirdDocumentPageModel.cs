/*
 * Collects up to three selfie photos for an identity-document submission and sends them with the
 * documents gathered on earlier steps. Each slot keeps a MediaFile for submission and an
 * ImageSource for the on-screen preview. The upload commands fill both from the camera, and the
 * clear commands null both. Init must receive the SubmitDocumentViewModel before NextPageAsync
 * runs, because that method writes the photo streams into its Documents and passes them to the
 * auth service. The selfie with IC/passport and the selfie with license are required, while the
 * selfie-only photo is sent when present. IsPressEnabled, from BasePageModel, is switched off
 * while a command runs so a second tap returns at once.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class ThirdDocumentPageModel : BasePageModel
    {
        #region Publics
        public ICommand NextPageCommand
        {
            get
            {
                return nextPageCommand;
            }
            set
            {
                if (Equals(nextPageCommand, value)) return;
                nextPageCommand = value;
                RaisePropertyChanged(nameof(NextPageCommand));
            }
        }
        public ICommand UploadSelfieWithLicenseCommand
        {
            get
            {
                return uploadSelfieWithLicenseCommand;
            }
            set
            {
                if (Equals(uploadSelfieWithLicenseCommand, value)) return;
                uploadSelfieWithLicenseCommand = value;
                RaisePropertyChanged(nameof(UploadSelfieWithLicenseCommand));
            }
        }
        public ICommand UploadSelfieWithICCommand
        {
            get
            {
                return uploadSelfieWithICCommand;
            }
            set
            {
                if (Equals(uploadSelfieWithICCommand, value)) return;
                uploadSelfieWithICCommand = value;
                RaisePropertyChanged(nameof(UploadSelfieWithICCommand));
            }
        }
        public ICommand UploadSelfieOnlyCommand
        {
            get
            {
                return uploadSelfieOnlyCommand;
            }
            set
            {
                if (Equals(uploadSelfieOnlyCommand, value)) return;
                uploadSelfieOnlyCommand = value;
                RaisePropertyChanged(nameof(UploadSelfieOnlyCommand));
            }
        }
        public ICommand ClearSelfieWithLicenseCommand
        {
            get
            {
                return clearSelfieWithLicenseCommand;
            }
            set
            {
                if (Equals(clearSelfieWithLicenseCommand, value)) return;
                clearSelfieWithLicenseCommand = value;
                RaisePropertyChanged(nameof(ClearSelfieWithLicenseCommand));
            }
        }
        public ICommand ClearSelfieWithICCommand
        {
            get
            {
                return clearSelfieWithICCommand;
            }
            set
            {
                if (Equals(clearSelfieWithICCommand, value)) return;
                clearSelfieWithICCommand = value;
                RaisePropertyChanged(nameof(ClearSelfieWithICCommand));
            }
        }
        public ICommand ClearSelfieOnlyCommand
        {
            get
            {
                return clearSelfieOnlyCommand;
            }
            set
            {
                if (Equals(clearSelfieOnlyCommand, value)) return;
                clearSelfieOnlyCommand = value;
                RaisePropertyChanged(nameof(ClearSelfieOnlyCommand));
            }
        }
        public ImageSource UploadedSelfieWithLicense
        {
            get
            {
                return uploadedSelfieWithLicense;
            }
            set
            {
                if (Equals(uploadedSelfieWithLicense, value)) return;
                uploadedSelfieWithLicense = value;
                RaisePropertyChanged(nameof(UploadedSelfieWithLicense));
            }
        }
        public ImageSource UploadedSelfieWithIC
        {
            get
            {
                return uploadedSelfieWithIC;
            }
            set
            {
                if (Equals(uploadedSelfieWithIC, value)) return;
                uploadedSelfieWithIC = value;
                RaisePropertyChanged(nameof(UploadedSelfieWithIC));
            }
        }
        public ImageSource UploadedSelfieOnly
        {
            get
            {
                return uploadedSelfieOnly;
            }
            set
            {
                if (Equals(uploadedSelfieOnly, value)) return;
                uploadedSelfieOnly = value;
                RaisePropertyChanged(nameof(UploadedSelfieOnly));
            }
        }
        #endregion

        #region Privates
        private readonly IAuthService _authService;
        private ICommand nextPageCommand;
        private ICommand uploadSelfieWithLicenseCommand;
        private ICommand uploadSelfieWithICCommand;
        private ICommand uploadSelfieOnlyCommand;
        private ICommand clearSelfieWithLicenseCommand;
        private ICommand clearSelfieWithICCommand;
        private ICommand clearSelfieOnlyCommand;
        private ImageSource uploadedSelfieWithLicense;
        /// <summary>
        /// The media fields, not the preview images, decide whether a slot counts as filled when
        /// moving on.
        /// </summary>
        private Plugin.Media.Abstractions.MediaFile _selfieWithLicenseMedia;
        private ImageSource uploadedSelfieWithIC;
        private Plugin.Media.Abstractions.MediaFile _selfieWithICMedia;
        private ImageSource uploadedSelfieOnly;
        private Plugin.Media.Abstractions.MediaFile _selfieOnlyMedia;
        /// <summary>
        /// Set only by Init. NextPageAsync reads its Documents, so Init must have received a
        /// SubmitDocumentViewModel first.
        /// </summary>
        private SubmitDocumentViewModel _vm;
        #endregion

        #region Constructors
        public ThirdDocumentPageModel(IAuthService authService)
        {
            _authService = authService;

            // Each command wraps an async method in a lambda, so Command runs it fire-and-forget.
            // The press guard inside each method is what stops overlapping runs.
            NextPageCommand = new Command(async () => await NextPageAsync());
            UploadSelfieWithLicenseCommand = new Command(async () => await UploadSelfieWithLicenseAsync());
            UploadSelfieWithICCommand = new Command(async () => await UploadSelfieWithICAsync());
            ClearSelfieWithLicenseCommand = new Command(async () => await ClearSelfieWithLicenseAsync());
            ClearSelfieWithICCommand = new Command(async () => await ClearSelfieWithICAsync());
            UploadSelfieOnlyCommand = new Command(async () => await UploadSelfieOnlyAsync());
            ClearSelfieOnlyCommand = new Command(async () => await ClearSelfieOnlyAsync());
        }
        #endregion

        #region Commands
        private async Task ClearSelfieOnlyAsync()
        {
            // Ignored while another command holds the press guard.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // Clearing drops both the media and the preview, so the slot both looks empty and
            // counts as empty for NextPageAsync.
            _selfieOnlyMedia = null;
            UploadedSelfieOnly = null;

            IsPressEnabled = true;
        }

        private async Task UploadSelfieOnlyAsync()
        {
            // The permission check comes before the guard, so a denied permission returns without
            // ever turning IsPressEnabled off.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // A null result leaves the slot's earlier photo and preview untouched.
            var media = await Utils.TakePhotoAsync(true);
            if (media != null)
            {
                _selfieOnlyMedia = media;
                // The lambda reads the field each time the image requests a stream, so every load
                // gets a fresh rotated stream of the current media.
                UploadedSelfieOnly = ImageSource.FromStream(() => _selfieOnlyMedia.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is SubmitDocumentViewModel vm)
            {
                // Other init data leaves _vm unset.
                _vm = vm;
            }
        }

        private async Task ClearSelfieWithICAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            _selfieWithICMedia = null;
            UploadedSelfieWithIC = null;

            IsPressEnabled = true;
        }

        private async Task ClearSelfieWithLicenseAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            _selfieWithLicenseMedia = null;
            UploadedSelfieWithLicense = null;

            IsPressEnabled = true;
        }

        private async Task UploadSelfieWithLicenseAsync()
        {
            // Same sequence as UploadSelfieOnlyAsync: permission, guard, camera, then store the
            // media and the preview.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            var media = await Utils.TakePhotoAsync(true);
            if (media != null)
            {
                _selfieWithLicenseMedia = media;
                UploadedSelfieWithLicense = ImageSource.FromStream(() => _selfieWithLicenseMedia.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }

        private async Task UploadSelfieWithICAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            var media = await Utils.TakePhotoAsync(true);
            if (media != null)
            {
                _selfieWithICMedia = media;
                UploadedSelfieWithIC = ImageSource.FromStream(() => _selfieWithICMedia.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }

        private async Task NextPageAsync()
        {
            // Only these two slots are required; if either is missing, the alert is shown and
            // nothing is submitted. This check runs before the press guard, so it happens even
            // while another command is running.
            if (_selfieWithICMedia == null ||
                _selfieWithLicenseMedia == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert,
                                                      AppResources.Alert,
                                                      AppResources.PleaseUploadRequiredPhotos,
                                                      "Ok",
                                                      false);
                return;
            }

            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // New rotated streams are opened here from each stored media, separate from the ones
            // the previews read.
            _vm.Documents.SelfieWithICPassport = _selfieWithICMedia.GetStreamWithImageRotatedForExternalStorage();
            _vm.Documents.SelfieWithLicense = _selfieWithLicenseMedia.GetStreamWithImageRotatedForExternalStorage();
            // The selfie-only entry is null when that photo was never taken or was cleared.
            _vm.Documents.SelfieOnly = _selfieOnlyMedia?.GetStreamWithImageRotatedForExternalStorage();

            await RegisterAsync(_vm);
            // The guard is released after RegisterAsync returns, whether the submission was
            // accepted or not.
            IsPressEnabled = true;
        }

        private async Task RegisterAsync(SubmitDocumentViewModel vm)
        {
            // The loading popup stays up for the whole service call and is hidden before the
            // result is acted on.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            var submitted = await _authService.SubmitKYCDocument(vm.Documents);

            await PopupUtils.HideLoadingPopupAsync();

            // Only an accepted submission moves on to the done page. A false result leaves the
            // user here with the photos kept, and this method shows no message.
            if (submitted)
                await CoreMethods.PushPageModel<RegisterDonePageModel>();
        }
        #endregion
    }
}
