/*
 * Drives the invite-friends page: it holds the user's referral code and a fixed download link, and
 * exposes three commands that copy the code to the clipboard, show a QR popup or open the system
 * share sheet. The code is loaded from ISecurityTokenDataStore when the view appears, so a command
 * run before that load finishes sees a null or empty code. Each handler returns at once if
 * IsPressEnabled is false, clears the flag while it works and sets it again at the end, so taps
 * during an await are dropped.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.General
{
    public class InviteFriendsPageModel : BasePageModel
    {
        private readonly ISharedService _sharedService;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;

        #region Commands
        ICommand copyReferralCodeCommand;
        public ICommand CopyReferralCodeCommand
        {
            get => copyReferralCodeCommand;
            set
            {
                if (Equals(copyReferralCodeCommand, value))
                    return;
                copyReferralCodeCommand = value;
                RaisePropertyChanged(nameof(CopyReferralCodeCommand));
            }
        }

        ICommand openQRCodeCommand;
        public ICommand OpenQRCodeCommand
        {
            get => openQRCodeCommand;
            set
            {
                if (Equals(openQRCodeCommand, value))
                    return;
                openQRCodeCommand = value;
                RaisePropertyChanged(nameof(OpenQRCodeCommand));
            }
        }

        ICommand shareFriendsCommand;
        public ICommand ShareFriendsCommand
        {
            get => shareFriendsCommand;
            set
            {
                if (Equals(shareFriendsCommand, value))
                    return;
                shareFriendsCommand = value;
                RaisePropertyChanged(nameof(ShareFriendsCommand));
            }
        }
        #endregion

        #region Properties
        string referralCode;
        public string ReferralCode {
            get => referralCode;
            set
            {
                // Ordinal comparison means only an exact character-for-character match skips the
                // notification; DownloadLink uses the same check.
                if (string.Equals(referralCode, value, StringComparison.Ordinal))
                    return;
                referralCode = value;
                RaisePropertyChanged(nameof(ReferralCode));
            }
        }

        string downloadLink;
        public string DownloadLink
        {
            get => downloadLink;
            set
            {
                if (string.Equals(downloadLink, value, StringComparison.Ordinal))
                    return;
                downloadLink = value;
                RaisePropertyChanged(nameof(DownloadLink));
            }
        }
        #endregion
        public InviteFriendsPageModel(ISecurityTokenDataStore securityTokenDataStore, ISharedService sharedService)
        {
            _securityTokenDataStore = securityTokenDataStore;
            _sharedService = sharedService;
            // The QR popup builds its content from this link.
            DownloadLink = "http://download-portal.example/link/DownloadApp";
            CopyReferralCodeCommand = new Command(async () => await CopyReferralCodeAsync());
            OpenQRCodeCommand = new Command(async () => await OpenQRCodeAsync());
            ShareFriendsCommand = new Command(async () => await ShareFriendsAsync());
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Once a non-empty code is stored it is never fetched again, so later appearances
            // reuse it.
            if (string.IsNullOrEmpty(ReferralCode))
                ReferralCode = await _securityTokenDataStore.GetReferralCode();
        }

        async Task ShareFriendsAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // Share.RequestAsync from Xamarin.Essentials opens the platform share UI; the message
            // template receives the referral code as its {0} argument.
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = AppResources.ShareDownloadLink,
                Text = string.Format(AppResources.ShareDownloadMessage, ReferralCode)
            });

            IsPressEnabled = true;
        }

        async Task OpenQRCodeAsync() 
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // The QR payload appends the code as a query parameter: with code ABC123 it becomes
            // DownloadLink followed by ?ref=ABC123, and an empty code gives the link ending in a
            // bare ?ref=.
            await PopupNavigation.Instance.PushAsync(new ReferralCodeQrPopupPage
            {
                QR = DownloadLink+"?ref="+ReferralCode,
                Title = AppResources.ScanQRTitle,
                Desc = AppResources.ShareReferralCodeInstruction
            });

            IsPressEnabled = true;
        }

        async Task CopyReferralCodeAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // With no code there is nothing to copy, so the flag is restored before the early
            // return; without that line all three commands would stay blocked.
            if (string.IsNullOrEmpty(ReferralCode))
            {
                IsPressEnabled = true;
                return;
            }

            await Clipboard.SetTextAsync(ReferralCode);
            // The toast is resolved through DependencyService, so a platform implementation of
            // IToastMessage has to be registered for this call to work.
            DependencyService.Get<IToastMessage>().ShowLongToast(AppResources.ReferralCodeCopied);

            IsPressEnabled = true;
        }
    }
}
