/*
 * Collects front and back photos of an identity card or passport for a KYC submission and then
 * sends the user to the next step. Init receives a shared SubmitDocumentViewModel. The upload
 * commands take photos into MediaFile fields and build preview ImageSources, and the clear
 * commands reset them. The continue command copies rotated image streams into the shared view
 * model. It then pushes the driving-licence page or the selfie page, or submits everything through
 * IAuthService, depending on which documents are already submitted. Every command handler uses the
 * inherited IsPressEnabled flag to ignore taps while another action runs, and each appearance
 * removes a previously pushed SecondDetailsPage from navigation.
 */
using FreshMvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using LorbeTra.Mobile.Abstractions;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.PageModel.Bookings;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Auth;

namespace LorbeTra.Mobile.PageModel.Auth {
    public class FirstDocumentPageModel : BasePageModel {
        /// <summary>
        /// Injected through the constructor and used only by RegisterAsync to send the collected
        /// documents.
        /// </summary>
        private readonly IAuthService _authService;

        ICommand _goSecondDocumentsPageCommand;
        public ICommand GoSecondDocumentsPageCommand {
            get => _goSecondDocumentsPageCommand;
            set {
                // Every property here follows this pattern: an equal value returns early, so
                // RaisePropertyChanged fires only on a real change.
                if (Equals(_goSecondDocumentsPageCommand, value)) return;
                _goSecondDocumentsPageCommand = value;
                RaisePropertyChanged();
            }
        }

        ICommand _uploadFrontICCommand;
        public ICommand UploadFrontICCommand {
            get => _uploadFrontICCommand;
            set {
                if (Equals(_uploadFrontICCommand, value)) return;
                _uploadFrontICCommand = value;
                RaisePropertyChanged();
            }
        }

        ICommand _uploadBackICCommand;
        public ICommand UploadBackICCommand {
            get => _uploadBackICCommand;
            set {
                if (Equals(_uploadBackICCommand, value)) return;
                _uploadBackICCommand = value;
                RaisePropertyChanged();
            }
        }

        ICommand _clearFrontICCommand;
        public ICommand ClearFrontICCommand {
            get => _clearFrontICCommand;
            set {
                if (Equals(_clearFrontICCommand, value)) return;
                _clearFrontICCommand = value;
                RaisePropertyChanged();
            }
        }

        ICommand _clearBackICCommand;
        public ICommand ClearBackICCommand {
            get => _clearBackICCommand;
            set {
                if (Equals(_clearBackICCommand, value)) return;
                _clearBackICCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Preview source built from _frontIcMedia; ClearFrontICAsync sets it back to null.
        /// </summary>
        ImageSource _uploadedFrontIc;
        public ImageSource UploadedFrontIc {
            get => _uploadedFrontIc;
            set {
                if (Equals(_uploadedFrontIc, value)) return;
                _uploadedFrontIc = value;
                RaisePropertyChanged();
            }
        }

        ImageSource _uploadedBackIc;
        public ImageSource UploadedBackIc {
            get => _uploadedBackIc;
            set {
                if (Equals(_uploadedBackIc, value)) return;
                _uploadedBackIc = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Captured photos; GoSecondDocumentsPageAsync needs both to be non-null before it
        /// continues.
        /// </summary>
        private MediaFile _frontIcMedia;
        private MediaFile _backIcMedia;

        private bool IsForeigner;
        /// <summary>
        /// Shared state set by Init; the same instance is passed on to the next page model or to
        /// RegisterAsync, so each step fills the same Documents object.
        /// </summary>
        public SubmitDocumentViewModel _vm;

        /// <summary>
        /// Only a SubmitDocumentViewModel is taken from initData; null or any other type leaves _vm
        /// unset, and GoSecondDocumentsPageAsync reads _vm, so this page must be pushed with one.
        /// </summary>
        public override async void Init(object initData) {
            base.Init(initData);

            if (initData != null) {
                if (initData is SubmitDocumentViewModel vm) {
                    _vm = vm;

                    IsForeigner = _vm.Documents.IsForeigner;
                }
            }
        }

        /// <summary>
        /// Runs on every appearance, including a return from a pushed page, so the stack cleanup
        /// repeats each time.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e) {
            base.ViewIsAppearing(sender, e);
            RemovePreviousPage();
        }

        public FirstDocumentPageModel(IAuthService authService) {
            _authService = authService;

            GoSecondDocumentsPageCommand = new Command(async () => await GoSecondDocumentsPageAsync());

            UploadFrontICCommand = new Command(async () => await UploadFrontICAsync());

            UploadBackICCommand = new Command(async () => await UploadBackICAsync());

            ClearFrontICCommand = new Command(async () => await ClearFrontICAsync());

            ClearBackICCommand = new Command(async () => await ClearBackICAsync());
        }

        private async Task ClearBackICAsync() {
            // A second tap while any handler holds the flag is ignored, and the flag is set back
            // at the end.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // Clearing the media as well as the preview makes GoSecondDocumentsPageAsync ask for a
            // back photo again.
            _backIcMedia = null;

            UploadedBackIc = null;

            IsPressEnabled = true;
        }

        private async Task ClearFrontICAsync() {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            _frontIcMedia = null;

            UploadedFrontIc = null;

            IsPressEnabled = true;
        }

        private async Task UploadFrontICAsync() {
            // Permission is checked before the busy flag, so a denied permission returns without
            // touching IsPressEnabled.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // A null result keeps any earlier photo and preview unchanged.
            MediaFile mediaFile = await Utils.TakePhotoAsync(false);
            if (mediaFile != null) {
                _frontIcMedia = mediaFile;

                // FromStream takes a factory, so the lambda reads _frontIcMedia whenever the image
                // asks for a stream and returns a rotated stream for display.
                UploadedFrontIc = ImageSource.FromStream(() => _frontIcMedia.GetStreamWithImageRotatedForExternalStorage());
            }
            IsPressEnabled = true;
            
        }

        private async Task UploadBackICAsync() {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            MediaFile mediaFile = await Utils.TakePhotoAsync(false);
            if (mediaFile != null) {
                _backIcMedia = mediaFile;

                // Mirrors UploadFrontICAsync for the back side.
                UploadedBackIc = ImageSource.FromStream(() => _backIcMedia.GetStreamWithImageRotatedForExternalStorage());
            }
            IsPressEnabled = true;
        }

        private async Task GoSecondDocumentsPageAsync() {
            // Missing photos are reported before the busy check, so this alert can appear even
            // while another action holds IsPressEnabled.
            if (_frontIcMedia == null || _backIcMedia == null) {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseUploadRequiredPhotos, "Ok");
                return;
            }

            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            var submitDocDTO = new SubmitKYCDocumentDTO();

            // Rotated streams are requested again here, apart from the preview streams, and then
            // copied into the shared Documents, which RegisterAsync sends.
            submitDocDTO.ICPassportFront = _frontIcMedia.GetStreamWithImageRotatedForExternalStorage();
            submitDocDTO.ICPassportBack = _backIcMedia.GetStreamWithImageRotatedForExternalStorage();

            _vm.Documents.ICPassportFront = submitDocDTO.ICPassportFront;
            _vm.Documents.ICPassportBack = submitDocDTO.ICPassportBack;

            // Steps already done are skipped: with both a driving licence and a selfie submitted,
            // the documents are sent right away.
            if (!_vm.IsDrivingLicenseSubmitted) {
                await CoreMethods.PushPageModel<SecondDocumentPageModel>(_vm);
            } else if (!_vm.SelfieSubmitted) {
                await CoreMethods.PushPageModel<ThirdDocumentPageModel>(_vm);
            } else {
                await RegisterAsync(_vm);
            }

            IsPressEnabled = true;
        }

        private async Task RegisterAsync(SubmitDocumentViewModel vm) {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // The loading popup is hidden before the result is checked, so it closes on both true
            // and false; a false result leaves the user on this page.
            bool submitted = await _authService.SubmitKYCDocument(vm.Documents);

            await PopupUtils.HideLoadingPopupAsync();

            if (submitted) {
                await CoreMethods.PushPageModel<RegisterDonePageModel>();
            }
        }

        /// <summary>
        /// Searches two stacks: the one reached through the root page's Navigation and the current
        /// page's own stack. In each one, only the first SecondDetailsPage found is removed.
        /// </summary>
        private void RemovePreviousPage() {
            var allPages = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            var navStack = allPages?.FirstOrDefault()?.Navigation;
            //remove previously pushed SecondDetailsPage
            if (navStack != null) {
                if (navStack.NavigationStack.Any(x => x is SecondDetailsPage)) {
                    navStack.RemovePage(navStack.NavigationStack.FirstOrDefault(x => x is SecondDetailsPage));
                }
            }

            if (allPages != null) {
                if (allPages.Any(x => x is SecondDetailsPage)) {
                    navigation.RemovePage(allPages.FirstOrDefault(x => x is SecondDetailsPage));
                }
            }
        }
    }
}
