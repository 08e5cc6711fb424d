/*
 * Drives the licence step of document submission: the user photographs the front and back of a
 * licence, previews each shot, and then submits. The two MediaFile fields hold the real photos,
 * and the ImageSource properties only feed the previews; the upload and clear methods change each
 * pair together. Init decides the submit path. With a SubmitDocumentViewModel, the photos join the
 * sign-up documents and the flow goes to the selfie page or registers directly; otherwise the
 * photos are resubmitted through IAuthService and the stored UpdateLicenseDTO is sent before
 * popping back. The IsPressEnabled flag from the base class keeps the guarded commands from
 * overlapping.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Page;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Forms;
using Utils = LorbeTra.Mobile.Utilities.Utils;
using AppResources = LorbeTra.Mobile.Resources.Language.AppResources;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class SecondDocumentPageModel : BasePageModel
    {
        /// <summary>
        /// Serves both submit paths: SubmitKYCDocument in RegisterAsync, and ReSubmitKYCDocument
        /// plus UpdateLicenseInfo in the resubmission branch.
        /// </summary>
        readonly IAuthService _authService;

        #region Property

        /// <summary>
        /// The command properties are assigned once in the constructor, and the equality check
        /// skips a change notification when the same instance is set again.
        /// </summary>
        ICommand _goThirdDocumentsPageCommand;
        public ICommand GoThirdDocumentsPageCommand
        {
            get => _goThirdDocumentsPageCommand;
            set
            {
                if (Equals(_goThirdDocumentsPageCommand, value))
                    return;

                _goThirdDocumentsPageCommand = value;
                RaisePropertyChanged(nameof(GoThirdDocumentsPageCommand));
            }
        }

        ICommand _uploadFrontLicenseCommand;
        public ICommand UploadFrontLicenseCommand
        {
            get => _uploadFrontLicenseCommand;
            set
            {
                if (Equals(_uploadFrontLicenseCommand, value))
                    return;

                _uploadFrontLicenseCommand = value;
                RaisePropertyChanged(nameof(UploadFrontLicenseCommand));
            }
        }

        ICommand _uploadBackLicenseCommand;
        public ICommand UploadBackLicenseCommand
        {
            get => _uploadBackLicenseCommand;
            set
            {
                if (Equals(_uploadBackLicenseCommand, value))
                    return;

                _uploadBackLicenseCommand = value;
                RaisePropertyChanged(nameof(UploadBackLicenseCommand));
            }
        }

        ICommand _clearFrontLicenseCommand;
        public ICommand ClearFrontLicenseCommand
        {
            get => _clearFrontLicenseCommand;
            set
            {
                if (Equals(_clearFrontLicenseCommand, value))
                    return;

                _clearFrontLicenseCommand = value;
                RaisePropertyChanged(nameof(ClearFrontLicenseCommand));
            }
        }

        ICommand _clearBackLicenseCommand;
        public ICommand ClearBackLicenseCommand
        {
            get => _clearBackLicenseCommand;
            set
            {
                if (Equals(_clearBackLicenseCommand, value))
                    return;

                _clearBackLicenseCommand = value;
                RaisePropertyChanged(nameof(ClearBackLicenseCommand));
            }
        }

        /// <summary>
        /// Bound by the view as a preview. It is set after a photo is taken and reset to null by
        /// the matching clear command, so null means no photo for that side.
        /// </summary>
        ImageSource _uploadedFrontLicense;
        public ImageSource UploadedFrontLicense
        {
            get => _uploadedFrontLicense;
            set
            {
                if (Equals(_uploadedFrontLicense, value))
                    return;

                _uploadedFrontLicense = value;
                RaisePropertyChanged(nameof(UploadedFrontLicense));
            }
        }

        ImageSource _uploadedBackLicense;
        public ImageSource UploadedBackLicense
        {
            get => _uploadedBackLicense;
            set
            {
                if (Equals(_uploadedBackLicense, value))
                    return;

                _uploadedBackLicense = value;
                RaisePropertyChanged(nameof(UploadedBackLicense));
            }
        }

        #endregion

        /// <summary>
        /// The captured photos. GoThirdDocumentsPageAsync requires both to be non-null and reads
        /// rotated streams from them at submit time.
        /// </summary>
        MediaFile _frontLicenseMedia;
        MediaFile _backLicenseMedia;
        /// <summary>
        /// Set by Init only in the sign-up flow. Null selects the resubmission branch in
        /// GoThirdDocumentsPageAsync.
        /// </summary>
        SubmitDocumentViewModel _vm;
        /// <summary>
        /// Licence details sent by UpdateLicenseDetail after a successful resubmission. Set only
        /// when Init receives an UpdateLicenseDTO.
        /// </summary>
        UpdateLicenseDTO _updateDTO;

        public SecondDocumentPageModel(IAuthService authService)
        {
            _authService = authService;
            // Command runs each async lambda without awaiting it, so the IsPressEnabled checks
            // inside the methods are what block a second tap while one is running.
            GoThirdDocumentsPageCommand = new Command(async () => await GoThirdDocumentsPageAsync());
            UploadFrontLicenseCommand = new Command(async () => await UploadFrontLicenseAsync());
            UploadBackLicenseCommand = new Command(async () => await UploadBackLicenseAsync());
            ClearFrontLicenseCommand = new Command(async () => await ClearFrontLicenseAsync());
            ClearBackLicenseCommand = new Command(async () => await ClearBackLicenseAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Each check assigns its field only when the runtime type matches, so initData of any
            // other type leaves both fields unchanged.
            if (initData is SubmitDocumentViewModel vm)
            {
                _vm = vm;
            }

            if (initData is UpdateLicenseDTO dto)
            {
                _updateDTO = dto;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Runs on every appearance and removes earlier SecondDetailsPage and FirstDocumentPage
            // entries, so going back from here skips them.
            RemovePreviousPage();
        }

        /// <summary>
        /// Clears the photo and its preview together, so GoThirdDocumentsPageAsync treats the back
        /// side as missing again.
        /// </summary>
        async Task ClearBackLicenseAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            _backLicenseMedia = null;
            UploadedBackLicense = null;
            IsPressEnabled = true;
        }

        /// <summary>
        /// Same as ClearBackLicenseAsync, for the front side.
        /// </summary>
        async Task ClearFrontLicenseAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            _frontLicenseMedia = null;
            UploadedFrontLicense = null;
            IsPressEnabled = true;
        }

        async Task UploadFrontLicenseAsync()
        {
            // Permission is checked first; without it the command returns with nothing changed.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // A null result leaves any earlier photo and preview in place.
            var mediaFile = await Utils.TakePhotoAsync(false);

            if (mediaFile is not null)
            {
                _frontLicenseMedia = mediaFile;
                // FromStream takes a factory, so the preview reads a rotated stream from the
                // stored file whenever the image loads, not one stream captured now.
                UploadedFrontLicense = ImageSource.FromStream(() => _frontLicenseMedia.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// Mirrors UploadFrontLicenseAsync for the back side.
        /// </summary>
        async Task UploadBackLicenseAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            var mediaFile = await Utils.TakePhotoAsync(false);

            if (mediaFile is not null)
            {
                _backLicenseMedia = mediaFile;
                UploadedBackLicense = ImageSource.FromStream(() => _backLicenseMedia.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }

        async Task GoThirdDocumentsPageAsync()
        {
            // This check comes before the IsPressEnabled guard, so a missing photo shows the alert
            // even while another command is running.
            if (_frontLicenseMedia == null || _backLicenseMedia == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseUploadRequiredPhotos, "Ok");

                return;
            }

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // Sign-up flow: the rotated streams are stored on the shared Documents object, which
            // is passed on to the next page.
            if (_vm is not null)
            {
                _vm.Documents.LicenseFront = _frontLicenseMedia.GetStreamWithImageRotatedForExternalStorage();
                _vm.Documents.LicenseBack = _backLicenseMedia.GetStreamWithImageRotatedForExternalStorage();

                // When the selfie is already submitted, the third page is skipped and all
                // documents go straight to SubmitKYCDocument through RegisterAsync.
                if (!_vm.SelfieSubmitted)
                {
                    await CoreMethods.PushPageModel<ThirdDocumentPageModel>(_vm, false, true);
                }
                else
                {
                    await RegisterAsync(_vm);
                }
            }
            else
            {
                // Resubmission flow: the loading popup is hidden on both outcomes before any
                // navigation.
                await PopupUtils.ShowLoadingPopupAsync("Loading...");

                var vm = new SubmitKYCDocumentDTO();
                vm.LicenseFront = _frontLicenseMedia.GetStreamWithImageRotatedForExternalStorage();
                vm.LicenseBack = _backLicenseMedia.GetStreamWithImageRotatedForExternalStorage();

                var resubmitted = await _authService.ReSubmitKYCDocument(vm);
                if (resubmitted)
                {
                    // Licence details are updated only after the photos are accepted. The page
                    // pops only if both calls return true; otherwise the user stays here and the
                    // photos are kept.
                    var updateResult = await UpdateLicenseDetail();
                    await PopupUtils.HideLoadingPopupAsync();
                    if (updateResult)
                        await CoreMethods.PopPageModel();
                }
                else
                {
                    await PopupUtils.HideLoadingPopupAsync();
                }
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// Sends the stored _updateDTO as it is; its contents come from the page model that
        /// navigated here.
        /// </summary>
        async Task<bool> UpdateLicenseDetail()
        {
            return await _authService.UpdateLicenseInfo(_updateDTO);
        }

        /// <summary>
        /// Searches two stacks: the navigation of the first page in the current stack, then the
        /// current stack itself. In each it removes the first SecondDetailsPage and the first
        /// FirstDocumentPage found. The Any() checks keep RemovePage from being called without a
        /// match, and the null-conditional chain makes the method do nothing when no navigation is
        /// available.
        /// </summary>
        void RemovePreviousPage()
        {
            var navStack = CurrentPage.Navigation?.NavigationStack;
            var secondPage = navStack?.FirstOrDefault()?.Navigation;
            if (secondPage is not null)
            {
                if (secondPage.NavigationStack.Any(x => x is SecondDetailsPage))
                {
                   secondPage.RemovePage(secondPage.NavigationStack.FirstOrDefault(x => x is SecondDetailsPage));
                   
                }
                if (secondPage.NavigationStack.Any(x => x is FirstDocumentPage))
                {
                   secondPage.RemovePage(secondPage.NavigationStack.FirstOrDefault(x => x is FirstDocumentPage));
                }
                
            }
            
            if(navStack is not null)
            {
                if (navStack.Any(x => x is SecondDetailsPage))
                {
                    CurrentPage.Navigation.RemovePage(navStack.FirstOrDefault(x => x is SecondDetailsPage));
                }
                if (navStack.Any(x => x is FirstDocumentPage))
                {
                    CurrentPage.Navigation.RemovePage(navStack.FirstOrDefault(x => x is FirstDocumentPage));
                }
            }
        }

        /// <summary>
        /// Used when the selfie step is already done. It submits all collected documents and pushes
        /// RegisterDonePageModel only on success; on failure the popup is hidden and the user stays
        /// on this page.
        /// </summary>
        async Task RegisterAsync(SubmitDocumentViewModel vm)
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var submitted = await _authService.SubmitKYCDocument(vm.Documents);
            await PopupUtils.HideLoadingPopupAsync();
            if (submitted)
            {
                await CoreMethods.PushPageModel<RegisterDonePageModel>(null, false, true);
            }
        }
    }
}
