/*
 * Shows the user's identity-verification progress and sends them to the first step still missing.
 * Each time the view appears, it removes the OTP and sign-up pages from navigation and fetches the
 * submission status from the auth service. That status sets the three step flags and the all-done
 * flag the view binds to. VerifyAsync then uses the same cached status to choose between the
 * details page and the three document pages, passing a SubmitDocumentViewModel that records what
 * is already submitted. Skip leaves the flow for the main page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class VerifyInfoPageModel : BasePageModel
    {
        #region Publics
        public ICommand VerifyCommand
        {
            get
            {
                return verifyCommand;
            }
            set
            {
                if (Equals(verifyCommand, value)) return;
                verifyCommand = value;
                RaisePropertyChanged(nameof(VerifyCommand));
            }
        }
        public ICommand SkipCommand
        {
            get
            {
                return skipCommand;
            }
            set
            {
                if (Equals(skipCommand, value)) return;
                skipCommand = value;
                RaisePropertyChanged(nameof(SkipCommand));
            }
        }
        public bool IsSkipVisible
        {
            get
            {
                return isSkipVisible;
            }

            set
            {
                if (isSkipVisible == value) return;
                isSkipVisible = value;
                RaisePropertyChanged(nameof(IsSkipVisible));
            }
        }

        public bool IsBackVisible
        {
            get
            {
                return isBackVisible;
            }
            set
            {
                if (isBackVisible == value) return;
                isBackVisible = value;
                RaisePropertyChanged(nameof(this.IsBackVisible));
            }
        }
        public bool PersonalDetailsSubmitted
        {
            get
            {
                return personalDetailsSubmitted;
            }
            set
            {
                if (personalDetailsSubmitted == value) return;
                personalDetailsSubmitted = value;
                RaisePropertyChanged(nameof(PersonalDetailsSubmitted));
            }
        }
        public bool IDLicenseSubmitted
        {
            get
            {
                return iDLicenseSubmitted;
            }
            set
            {
                if (iDLicenseSubmitted == value) return;
                iDLicenseSubmitted = value;
                RaisePropertyChanged(nameof(IDLicenseSubmitted));
            }
        }
        public bool SelfieSubmitted
        {
            get
            {
                return selfieSubmitted;
            }
            set
            {
                if (selfieSubmitted == value) return;
                selfieSubmitted = value;
                RaisePropertyChanged(nameof(SelfieSubmitted));
            }
        }
        public bool IsAllDocSubmitted
        {
            get
            {
                return isAllDocSubmitted;
            }
            set
            {
                if (isAllDocSubmitted == value) return;
                isAllDocSubmitted = value;
                RaisePropertyChanged(nameof(IsAllDocSubmitted));
            }
        }
        #endregion

        #region Privates
        private readonly IAuthService _authService;
        private ICommand verifyCommand;
        private ICommand skipCommand;
        private bool isBackVisible;
        private bool personalDetailsSubmitted;
        private bool iDLicenseSubmitted;
        private bool selfieSubmitted;
        private bool isAllDocSubmitted;
        /// <summary>
        /// Cached from the last status fetch and null until a fetch returns a value. VerifyAsync
        /// refuses to route while it is null.
        /// </summary>
        private DocumentSubmissionStatusDTO _submissionStatusDTO;
        private bool isSkipVisible = true;
        #endregion

        #region Constructors
        public VerifyInfoPageModel(IAuthService authService)
        {
            _authService = authService;

            VerifyCommand = new Command(async () => await VerifyAsync());
            SkipCommand = new Command(() => Skip());
        }
        #endregion

        #region Methods
        public override void Init(object initData)
        {
            base.Init(initData);

            // Only a boxed true changes the buttons: it hides Skip and shows Back. False, non-bool
            // or null data keeps the defaults, with Skip visible and Back hidden.
            if (initData is bool)
            {
                bool skipVerification = (bool)initData;
                if(skipVerification)
                {
                    IsSkipVisible = false;
                    IsBackVisible = !IsSkipVisible;
                }

            }
        }

        void Skip()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            App.GoToMainPage();

            IsPressEnabled = true;

        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Page removal is synchronous and runs before the awaited status fetch.
            RemovePreviousPage();
            // Runs on every appearance, so coming back from a step page refreshes the flags.
            await RetrieveDocumentStatus();
        }

        async Task RetrieveDocumentStatus()
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            _submissionStatusDTO = await _authService.GetDocumentVerificationStatus();
            // A null status leaves the flags at their previous values and the cached status null,
            // and VerifyAsync answers that with an error alert.
            if (_submissionStatusDTO != null)
            {
                PersonalDetailsSubmitted = _submissionStatusDTO.IsPersonalDetailsSubmitted;
                // The ID step counts as done only when both documents are in: IC/passport true
                // with license false gives false.
                IDLicenseSubmitted = _submissionStatusDTO.IsDrivingLicenseSubmitted && _submissionStatusDTO.IsIcPassportSubmitted;
                SelfieSubmitted = _submissionStatusDTO.IsSelfieSubmitted;

                // For example, details and ID done but selfie missing gives false.
                IsAllDocSubmitted = PersonalDetailsSubmitted && IDLicenseSubmitted && SelfieSubmitted;
            }

            await PopupUtils.HideLoadingPopupAsync();
        }

        async Task VerifyAsync()
        {
            if (!IsPressEnabled) return;

            if (_submissionStatusDTO == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert,
                                         AppResources.Alert,
                                         AppResources.SomethingsWrong,
                                         "Ok",
                                         false);
                return;
            }

            IsPressEnabled = false;
            var vm = new SubmitDocumentViewModel();
            //Send if document has been submitted or not,
            //To determine if user is able to go back or not to specific pages
            vm.SelfieSubmitted = SelfieSubmitted;
            vm.PersonalDetailsSubmitted = PersonalDetailsSubmitted;
            // The two document flags are passed separately here rather than as the combined
            // IDLicenseSubmitted value shown on this page.
            vm.IsDrivingLicenseSubmitted = _submissionStatusDTO.IsDrivingLicenseSubmitted;
            vm.IsIcPassportSubmitted = _submissionStatusDTO.IsIcPassportSubmitted;

            // Checks run in step order and the first unmet step wins: details, then IC/passport,
            // then license, then selfie. With all four submitted, no page is pushed and the guard
            // is simply released.
            if (!_submissionStatusDTO.IsPersonalDetailsSubmitted)
            {
                await CoreMethods.PushPageModel<FirstDetailsPageModel>(vm);
            }
            else if (!_submissionStatusDTO.IsIcPassportSubmitted)
            {
                await CoreMethods.PushPageModel<FirstDocumentPageModel>(vm);
            }
            else if (_submissionStatusDTO.IsIcPassportSubmitted &&
                     !_submissionStatusDTO.IsDrivingLicenseSubmitted)
            {
                await CoreMethods.PushPageModel<SecondDocumentPageModel>(vm);
            }
            else if (_submissionStatusDTO.IsIcPassportSubmitted &&
                     _submissionStatusDTO.IsDrivingLicenseSubmitted &&
                     !_submissionStatusDTO.IsSelfieSubmitted)
            {
                await CoreMethods.PushPageModel<ThirdDocumentPageModel>(vm);
            }

            IsPressEnabled = true;
        }

        private void RemovePreviousPage()
        {
            // Works on two stacks: the current page's own navigation stack, and the navigation of
            // the first page in that stack. In each one, the first OTPPage and the first
            // SignUpPage found are removed.
            var stack = CurrentPage.Navigation?.NavigationStack;
            var nav = CurrentPage.Navigation;
            var prevNav = stack?.FirstOrDefault()?.Navigation;

            if (prevNav != null)
            {
                // Only the first matching page is removed. Any is checked first, so RemovePage is
                // never handed a null from FirstOrDefault.
                if(prevNav.NavigationStack.Any(x=> x is OTPPage))
                    prevNav.RemovePage(prevNav.NavigationStack.FirstOrDefault(x => x is OTPPage));


                if (prevNav.NavigationStack.Any(x => x is SignUpPage))
                    prevNav.RemovePage(prevNav.NavigationStack.FirstOrDefault(x => x is SignUpPage));
            }

            // When the current page has no Navigation, stack is null and this block is skipped;
            // nav is null in that case too.
            if (stack != null)
            {
                if (stack.Any(x => x is OTPPage))
                    nav.RemovePage(stack.FirstOrDefault(x => x is OTPPage));

                if (stack.Any(x => x is SignUpPage))
                    nav.RemovePage(stack.FirstOrDefault(x => x is SignUpPage));


            }
        }
        #endregion
    }
}
