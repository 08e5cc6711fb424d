/*
 * Backs the onboarding page with three navigation commands: push the login page, push the sign-up
 * page, or continue as a guest straight to the home page. Each uses FreshMvvm's
 * CoreMethods.PushPageModel as a non-modal, animated push and checks the shared IsPressEnabled
 * flag, so repeated taps are ignored while navigation runs. Whether the guest option is offered is
 * exposed through IsGuestAllowed, set from the runtime platform.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.General
{
    public class OnBoardingPageModel : BasePageModel
    {
        #region Commands
        ICommand goLoginPageCommand;
        public ICommand GoLoginPageCommand
        {
            get => goLoginPageCommand;
            set
            {
                if (Equals(goLoginPageCommand, value))
                    return;
                goLoginPageCommand = value;
                RaisePropertyChanged(nameof(GoLoginPageCommand));
            }
        }

        ICommand goSignUpPageCommand;
        public ICommand GoSignUpPageCommand
        {
            get => goSignUpPageCommand;
            set
            {
                if (Equals(goSignUpPageCommand, value))
                    return;
                goSignUpPageCommand = value;
                RaisePropertyChanged(nameof(GoSignUpPageCommand));
            }
        }

        ICommand continueAsGuestCommand;
        public ICommand ContinueAsGuestCommand
        {
            get => continueAsGuestCommand;
            set
            {
                if (Equals(continueAsGuestCommand, value))
                    return;
                continueAsGuestCommand = value;
                RaisePropertyChanged(nameof(ContinueAsGuestCommand));
            }
        }
        #endregion

        #region Properties
        bool isGuestAllowed;
        public bool IsGuestAllowed
        {
            get => isGuestAllowed;
            set
            {
                if (isGuestAllowed == value)
                    return;
                isGuestAllowed = value;
                RaisePropertyChanged(nameof(IsGuestAllowed));
            }
        }
        #endregion

        public OnBoardingPageModel()
        {
            // Commands
            GoLoginPageCommand = new Command(async () => await GoLoginPageAsync());
            GoSignUpPageCommand = new Command(async () => await GoSignUpPageAsync());
            ContinueAsGuestCommand = new Command(async () => await ContinueAsGuestAsync());

            // IsGuestAllowed is true only when Device.RuntimePlatform is exactly "iOS"; on Android
            // or any other platform it is false, and nothing here changes it later.
            IsGuestAllowed = Xamarin.Forms.Device.RuntimePlatform == "iOS" ? true : false;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
        }

        /// <summary>
        /// The steps run in order: popup, fixed 600 ms wait, push, then hide, so the loading popup
        /// stays up through the wait and the page transition, and the press flag is restored last.
        /// </summary>
        async Task ContinueAsGuestAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // Show loading popup
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // Delay the process for a while to give a nice UX to user
            await Task.Delay(600);

            // Show push navigation to Home page
            await CoreMethods.PushPageModel<HomePageModel>(null, false, true);

            // Hide loading popup
            await PopupUtils.HideLoadingPopupAsync();

            IsPressEnabled = true;
        }

        async Task GoSignUpPageAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // The arguments are data, modal and animate: no data reaches SignUpPageModel, and the
            // page is pushed onto the current navigation stack with animation.
            await CoreMethods.PushPageModel<SignUpPageModel>(null, false, true);

            IsPressEnabled = true;
        }

        async Task GoLoginPageAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // Same push pattern as sign-up but targeting LoginPageModel; since it is a push, this
            // page stays on the stack beneath the login page.
            await CoreMethods.PushPageModel<LoginPageModel>(null, false, true);

            IsPressEnabled = true;
        }
    }
}
