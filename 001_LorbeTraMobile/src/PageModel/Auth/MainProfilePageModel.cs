/*
 * Backs the signed-in user's profile menu. Each time the view appears, it gets the profile from
 * the auth service and the licence-expiry flag from the user service. From these it derives
 * IsVerified and copies name, photo, active flag and join date into bindable properties. Every
 * menu entry is an ICommand built in the constructor around an async handler. Most handlers clear
 * the inherited IsPressEnabled flag before awaiting a push or popup and restore it afterwards, and
 * several first need a stored username.
 */
using System;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Windows.Input;
using LorbeTra.Mobile.PageModel.Voucher;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.Payment;
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.PageModel.Cars;
using System.Windows;
using Application = Xamarin.Forms.Application;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class MainProfilePageModel : BasePageModel
    {
        /// <summary>
        /// Supplies the profile record that CheckIsVerified and UpdateProfile each request
        /// separately on every appearance.
        /// </summary>
        private readonly IAuthService _authService;
        /// <summary>
        /// Answers the licence-expiry check and performs account deletion.
        /// </summary>
        private readonly IUserService _userService;       
        /// <summary>
        /// Source of the stored username; handlers that read it treat a null or empty value as not
        /// logged in and show the login alert instead of navigating.
        /// </summary>
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        #region Command

        ICommand popImageCommand;
        /// <summary>
        /// Every command and property in this class uses the same setter pattern. An unchanged
        /// value returns early without notification. Otherwise the field is stored and
        /// PropertyChanged is raised with the name as a string literal, which must be kept in step
        /// if the property is renamed.
        /// </summary>
        public ICommand PopImageCommand
        {
            get
            {
                return popImageCommand;
            }
            set
            {
                if (Equals(popImageCommand, value))
                {
                    return;
                }
                popImageCommand = value;
                RaisePropertyChanged("PopImageCommand");
            }
        }

        ICommand goViewEditProfileCommand;
        public ICommand GoViewEditProfileCommand
        {
            get
            {
                return goViewEditProfileCommand;
            }
            set
            {
                if (Equals(goViewEditProfileCommand, value))
                {
                    return;
                }
                goViewEditProfileCommand = value;
                RaisePropertyChanged("GoViewEditProfileCommand");
            }
        }

        ICommand goSavedCarsCommand;
        public ICommand GoSavedCarsCommand
        {
            get
            {
                return goSavedCarsCommand;
            }
            set
            {
                if (Equals(goSavedCarsCommand, value))
                {
                    return;
                }
                goSavedCarsCommand = value;
                RaisePropertyChanged("GoSavedCarsCommand");
            }
        }

        ICommand goPromotionCommand;
        public ICommand GoPromotionCommand
        {
            get
            {
                return goPromotionCommand;
            }
            set
            {
                if (Equals(goPromotionCommand, value))
                {
                    return;
                }
                goPromotionCommand = value;
                RaisePropertyChanged("GoPromotionCommand");
            }
        }

        ICommand goPocketCommand;
        public ICommand GoPocketCommand
        {
            get
            {
                return goPocketCommand;
            }
            set
            {
                if (Equals(goPocketCommand, value))
                {
                    return;
                }
                goPocketCommand = value;
                RaisePropertyChanged("GoPocketCommand");
            }
        }

        ICommand inviteFriendsCommand;
        public ICommand InviteFriendsCommand
        {
            get
            {
                return inviteFriendsCommand;
            }
            set
            {
                if (Equals(inviteFriendsCommand, value))
                {
                    return;
                }
                inviteFriendsCommand = value;
                RaisePropertyChanged("InviteFriendsCommand");
            }
        }

        ICommand goSettingsCommand;
        public ICommand GoSettingsCommand
        {
            get
            {
                return goSettingsCommand;
            }
            set
            {
                if (Equals(goSettingsCommand, value))
                {
                    return;
                }
                goSettingsCommand = value;
                RaisePropertyChanged("GoSettingsCommand");
            }
        }

        ICommand goHelpCommand;
        public ICommand GoHelpCommand
        {
            get
            {
                return goHelpCommand;
            }
            set
            {
                if (Equals(goHelpCommand, value))
                {
                    return;
                }
                goHelpCommand = value;
                RaisePropertyChanged("GoHelpCommand");
            }
        }

        ICommand contactUsCommand;
        public ICommand ContactUsCommand
        {
            get
            {
                return contactUsCommand;
            }
            set
            {
                if (Equals(contactUsCommand, value))
                {
                    return;
                }
                contactUsCommand = value;
                RaisePropertyChanged("ContactUsCommand");
            }
        }

        ICommand logOutCommand;
        public ICommand LogOutCommand
        {
            get
            {
                return logOutCommand;
            }
            set
            {
                if (Equals(logOutCommand, value))
                {
                    return;
                }
                logOutCommand = value;
                RaisePropertyChanged("LogOutCommand");
            }
        }

        ICommand verifyAccountCommand;
        public ICommand VerifyAccountCommand
        {
            get
            {
                return verifyAccountCommand;
            }
            set
            {
                if (Equals(verifyAccountCommand, value))
                {
                    return;
                }
                verifyAccountCommand = value;
                RaisePropertyChanged("VerifyAccountCommand");
            }
        }

        ICommand deleteAccountCommand;
        public ICommand DeleteAccountCommand
        {
            get
            {
                return deleteAccountCommand;
            }
            set
            {
                if (Equals(deleteAccountCommand, value))
                {
                    return;
                }
                deleteAccountCommand = value;
                RaisePropertyChanged("DeleteAccountCommand");
            }
        }

        #endregion

        #region Property

        string versionNumber;
        /// <summary>
        /// Filled once in the constructor from the installed app version and not refreshed when the
        /// view reappears.
        /// </summary>
        public string VersionNumber
        {
            get
            {
                return versionNumber;
            }
            set
            {
                if (string.Equals(versionNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                versionNumber = value;
                RaisePropertyChanged("VersionNumber");
            }
        }

        /// <summary>
        /// Starts true; CheckIsVerified overwrites it on each appearance with the profile's flag
        /// combined with the licence check.
        /// </summary>
        bool isVerified = true;
        public bool IsVerified
        {
            get
            {
                return isVerified;
            }
            set
            {
                if (isVerified == value)
                {
                    return;
                }
                isVerified = value;
                RaisePropertyChanged("IsVerified");
            }
        }

        /// <summary>
        /// Set from the user service on each appearance; when true, both VerifyAccountAsync and
        /// GoViewEditProfileAsync route to SecondDetailsPageModel instead of their usual pages.
        /// </summary>
        bool isLicenseExpired;
        public bool IsLicenseExpired
        {
            get
            {
                return isLicenseExpired;
            }
            set
            {
                if (isLicenseExpired == value)
                {
                    return;
                }
                isLicenseExpired = value;
                RaisePropertyChanged("IsLicenseExpired");
            }
        }

        /// <summary>
        /// Default image name shown until a profile with a non-empty PhotoUrl arrives; an empty
        /// PhotoUrl leaves the previous value in place rather than clearing it.
        /// </summary>
        string profilePictureUrl = "ic_round_profile";
        public string ProfilePictureUrl
        {
            get
            {
                return profilePictureUrl;
            }
            set
            {
                if (string.Equals(profilePictureUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                profilePictureUrl = value;
                RaisePropertyChanged("ProfilePictureUrl");
            }
        }

        string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        bool isActive;
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive == value)
                {
                    return;
                }
                isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }

        DateTime dateJoined;
        public DateTime DateJoined
        {
            get
            {
                return dateJoined;
            }
            set
            {
                if (DateTime.Equals(dateJoined, value))
                {
                    return;
                }
                dateJoined = value;
                RaisePropertyChanged("DateJoined");
            }
        }

        /// <summary>
        /// Starts as Loading and is switched to None at the end of UpdateProfile whether or not a
        /// profile was returned, so a null profile still ends the loading state.
        /// </summary>
        State profileState = State.Loading;
        public State ProfileState
        {
            get
            {
                return profileState;
            }
            set
            {
                if (profileState == value)
                {
                    return;
                }
                profileState = value;
                RaisePropertyChanged("ProfileState");
            }
        }

        #endregion

        public MainProfilePageModel(IAuthService authService, IUserService userService, ISecurityTokenDataStore securityTokenDataStore)
        {
            // Appends "(test)" when the API base URL contains one fixed address, giving "Version "
            // plus the installed version plus "(test)" with no space before the suffix; any other
            // base URL leaves just "Version " and the version.
            string contn = Constants.ApiBaseUrl.Contains("http://203.0.113.30/") ? "(test)" : "";
            VersionNumber = "Version " + VersionTracking.CurrentVersion + contn;
            // Each command wraps an async handler in an async lambda passed as an Action, so
            // executing the command returns before the handler finishes.
            GoViewEditProfileCommand = new Command(async () => await GoViewEditProfileAsync());
            GoSavedCarsCommand = new Command(async () => await GoSavedCarsAsync());
            GoPromotionCommand = new Command(async () => await GoPromotionAsync());
            GoPocketCommand = new Command(async () => await GoPocketAsync());
            InviteFriendsCommand = new Command(async () => await InviteFriendsAsync());
            GoSettingsCommand = new Command(async () => await GoSettingsAsync());
            GoHelpCommand = new Command(async () => await GoHelpAsync());
            ContactUsCommand = new Command(async () => await ContactUsAsync());
            LogOutCommand = new Command(async () => await LogOutAsync());
            VerifyAccountCommand = new Command(async () => await VerifyAccountAsync());
            DeleteAccountCommand = new Command(async () => await DeleteAccountAsync());
            // The lambda parameter named ProfilePictureUrl is the command parameter supplied by
            // the binding, not the property of the same name; it is turned into a string with
            // ToString before reaching PopImageAsync.
            PopImageCommand = new Command(async (ProfilePictureUrl) => await PopImageAsync(ProfilePictureUrl.ToString()));
            // Services are stored after the commands are created; the handlers read them only when
            // a command executes, which is after construction has finished.
            _authService = authService;
            _userService = userService;
            _securityTokenDataStore = securityTokenDataStore;
        }

        /// <summary>
        /// Runs on every appearance as an async void override. CheckIsVerified completes before
        /// UpdateProfile starts, so the verification and licence flags are current before the
        /// displayed profile fields change. The profile is fetched twice per appearance.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            await CheckIsVerified();
            await UpdateProfile();
        }

        /// <summary>
        /// The IsPressEnabled check comes before the confirmation popup, but the flag is cleared
        /// only after the user confirms, so declining leaves it untouched.
        /// </summary>
        private async Task DeleteAccountAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            bool isConfirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmDeleteAccount, AppResources.SureDeleteAccount, AppResources.Confirm, AppResources.No, false);
            if (!isConfirm)
            {
                return;
            }
            // Cleared for the duration of the deletion request so other guarded handlers return
            // early while it is in flight.
            IsPressEnabled = false;
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            bool result = await _userService.DeleteUserAccount();
            // Hidden before the result is inspected, so the loading popup is dismissed after both
            // a successful and a failed delete call.
            await PopupUtils.HideLoadingPopupAsync();
            // A false result shows nothing here and just re-enables presses; on success the alert
            // is awaited before Utils.Logout runs.
            if (result)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.DeleteAccountSuccessfully, "Ok");
                Utils.Logout();
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Checks login before the press guard, so a logged-out tap shows the alert even while
        /// another handler holds IsPressEnabled false.
        /// </summary>
        private async Task VerifyAccountAsync()
        {           
            string userName = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(userName))
            {
                Utils.ShowAlert(AppResources.Alert, AppResources.PleaseLoginToContinue);
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            // An expired licence takes priority and leads to SecondDetailsPageModel; otherwise
            // VerifyInfoPageModel is pushed with the same (true, false) init data
            // GoViewEditProfileAsync passes.
            if (IsLicenseExpired)
            {
                await CoreMethods.PushPageModel<SecondDetailsPageModel>();
            }
            else
            {
                await CoreMethods.PushPageModel<VerifyInfoPageModel>(true, false);
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// The licence check is awaited before the profile flag is combined. With a profile,
        /// IsVerified is profile.IsVerified and not expired, so verified but expired gives false.
        /// With no profile it depends on the licence alone, so an unexpired licence gives true.
        /// </summary>
        private async Task CheckIsVerified()
        {
            var profile = await _authService.GetUserProfile();
            IsLicenseExpired = await _userService.CheckLicenseExpired();
            if (profile != null)
                IsVerified = profile.IsVerified && !IsLicenseExpired;
            else
                IsVerified = !IsLicenseExpired;
        }

        /// <summary>
        /// Copies profile data into the bindable properties. Empty photo or name strings keep the
        /// previous values, while IsActive and DateJoined are overwritten whenever a profile
        /// exists.
        /// </summary>
        private async Task UpdateProfile()
        {
            UserProfileDTO profile = await _authService.GetUserProfile();
            if (profile != null)
            {
                if (!string.IsNullOrEmpty(profile.PhotoUrl))
                {
                    ProfilePictureUrl = profile.PhotoUrl;
                }
                if (!string.IsNullOrEmpty(profile.Name))
                {
                    Name = profile.Name;
                }
                IsActive = profile.IsActive;
                DateJoined = profile.JoinedDate;
            }
            ProfileState = State.None;
        }

        /// <summary>
        /// Pushes the image page on the current page's navigation with the URL received from
        /// PopImageCommand; it has no IsPressEnabled guard.
        /// </summary>
        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Guards run in a fixed order. A missing username shows the login alert, an expired
        /// licence goes to SecondDetailsPageModel, and an unverified account goes to
        /// VerifyInfoPageModel. Only a logged-in, verified, unexpired user reaches the press guard
        /// and EditProfilePageModel.
        /// </summary>
        private async Task GoViewEditProfileAsync()
        {
            string userName = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(userName))
            {
                Utils.ShowAlert(AppResources.Alert, AppResources.PleaseLoginToContinue);
                return;
            }
            if (IsLicenseExpired)
            {
                await this.CoreMethods.PushPageModel<SecondDetailsPageModel>();
                return;
            }
            if (IsVerified == false)
            {
                await CoreMethods.PushPageModel<VerifyInfoPageModel>(true, false);
                return;
            }
            // The press guard applies only to the final edit-profile push; the two redirects above
            // return before it is checked.
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<EditProfilePageModel>();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Plain navigation handler with no login check, just the press guard around the awaited
        /// push; promotions, settings, help and contact below follow the same shape.
        /// </summary>
        private async Task GoSavedCarsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<SavedCarsPageModel>();
            IsPressEnabled = true;
        }

        private async Task GoPromotionAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<AllPromotionsPageModel>();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Requires a stored username before opening payment methods; as in VerifyAccountAsync, the
        /// login check precedes the press guard.
        /// </summary>
        private async Task GoPocketAsync()
        {          
            string userName = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(userName))
            {
                Utils.ShowAlert(AppResources.Alert, AppResources.PleaseLoginToContinue);
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<PaymentMethodsPageModel>();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Same login-then-press-guard sequence as GoPocketAsync, ending on InviteFriendsPageModel.
        /// </summary>
        private async Task InviteFriendsAsync()
        {
            string userName = await _securityTokenDataStore.GetUsername();
            if (string.IsNullOrEmpty(userName))
            {
                Utils.ShowAlert(AppResources.Alert, AppResources.PleaseLoginToContinue);
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<InviteFriendsPageModel>();
            IsPressEnabled = true;
        }

        private async Task GoSettingsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<SettingsPageModel>();
            IsPressEnabled = true;
        }

        private async Task GoHelpAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<HelpPageModel>();
            IsPressEnabled = true;
        }

        private async Task ContactUsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<ContactUsPageModel>();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Unlike DeleteAccountAsync, the press flag is cleared before the confirmation is shown,
        /// so other guarded handlers are blocked while the Yes/No alert is open.
        /// </summary>
        private async Task LogOutAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            bool isLogOut = await Application.Current.MainPage.DisplayAlert(AppResources.Confirmation, AppResources.LogoutConfirmation,
                "Yes", "No");
            // Only a Yes answer logs out; No just restores the press flag.
            if (isLogOut)
            {
                Utils.Logout();
            }
            IsPressEnabled = true;
        }
    }
}
