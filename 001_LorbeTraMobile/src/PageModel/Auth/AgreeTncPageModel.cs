/*
 * Collects the user's agreement to the terms and the privacy policy, then submits the KYC
 * documents gathered on earlier pages. Init stores the SubmitDocumentViewModel passed in, and
 * RegisterAsync later reads its Documents. RegisterAsync checks both consent flags and takes the
 * IsPressEnabled guard. It then calls SubmitKYCDoc, which wraps IAuthService.SubmitKYCDocument in
 * a loading popup, and on success pushes RegisterDonePageModel. On the first appearance,
 * RemovePreviousPage takes FirstDocumentPage, SecondDocumentPage and ThirdDocumentPage off the
 * navigation stacks, so back navigation from here skips them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.ViewModel.Auth;
using Xamarin.Forms;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Resources.Language;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class AgreeTncPageModel : BasePageModel
    {
        private readonly IAuthService _authService;

        private ICommand _registerCommand;
        public ICommand RegisterCommand
        {
            get => _registerCommand;
            set
            {
                if (Equals(_registerCommand, value))
                {
                    return;
                }

                _registerCommand = value;
                RaisePropertyChanged(nameof(RegisterCommand));
            }
        }

        /// <summary>
        /// Both this flag and IsPPChecked must be true before RegisterAsync will submit anything.
        /// </summary>
        private bool _isTncChecked;
        public bool IsTncChecked
        {
            get => _isTncChecked;
            set
            {
                if (_isTncChecked == value)
                {
                    return;
                }

                _isTncChecked = value;
                RaisePropertyChanged(nameof(IsTncChecked));
            }
        }

        private bool _isPPChecked;
        public bool IsPPChecked
        {
            get => _isPPChecked;
            set
            {
                if (_isPPChecked == value)
                {
                    return;
                }

                _isPPChecked = value;
                RaisePropertyChanged(nameof(IsPPChecked));
            }
        }

        /// <summary>
        /// Set only in Init. RegisterAsync reads _vm.Documents without a null check, so this page
        /// has to be pushed with a SubmitDocumentViewModel as its init data.
        /// </summary>
        private SubmitDocumentViewModel _vm;

        private string _tncDesc;
        public string TncDesc
        {
            get => _tncDesc;
            set
            {
                if (string.Equals(_tncDesc, value, StringComparison.Ordinal))
                {
                    return;
                }

                _tncDesc = value;
                RaisePropertyChanged(nameof(TncDesc));
            }
        }

        private string _privacyPolicyDesc;
        public string PrivacyPolicyDesc
        {
            get => _privacyPolicyDesc;
            set
            {
                if (string.Equals(_privacyPolicyDesc, value, StringComparison.Ordinal))
                {
                    return;
                }

                _privacyPolicyDesc = value;
                RaisePropertyChanged(nameof(PrivacyPolicyDesc));
            }
        }

        public AgreeTncPageModel(IAuthService authService)
        {
            _authService = authService;
            // Command.Execute does not await the returned task, so two quick taps can start two
            // RegisterAsync runs. The IsPressEnabled guard inside keeps the second one out.
            RegisterCommand = new Command(async () => await RegisterAsync());

            // The privacy policy text is loaded once, when the page model is built, not each time
            // the page appears.
            PrivacyPolicyDesc = Utils.GetPrivacyPolicy();
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // With "as", any other init data type gives null, and then _vm keeps whatever value it
            // already had.
            SubmitDocumentViewModel vm = initData as SubmitDocumentViewModel;
            if (vm != null)
            {
                _vm = vm;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // IsFirstLoad comes from the base page model. Clearing it limits the stack clean-up to
            // the first appearance, so returning to this page does not repeat it.
            if (IsFirstLoad)
            {
                RemovePreviousPage();

                IsFirstLoad = false;
            }
        }

        private async Task RegisterAsync()
        {
            // The consent check runs before the press guard, so the alert shows even while a
            // submission is in progress.
            if(!IsTncChecked || !IsPPChecked)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.ReadAndAgree, "Ok", false);
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }
            // From here until the end of the method, further taps return at the check above. If
            // the submission returns false, the user stays on this page and the button is enabled
            // again.
            IsPressEnabled = false;

            if (await SubmitKYCDoc(_vm.Documents))
            {
                await CoreMethods.PushPageModel<RegisterDonePageModel>();
            }

            IsPressEnabled = true;
        }

        private async Task<bool> SubmitKYCDoc(SubmitKYCDocumentDTO dto)
        {
            // The loading popup is shown before the service call and hidden after it returns. The
            // bool result of the service passes straight through.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var submitted = await _authService.SubmitKYCDocument(dto);
            await PopupUtils.HideLoadingPopupAsync();

            return submitted;
        }

        private void RemovePreviousPage()
        {
            // rootStackPage is the stack this page sits in. loginStackNavigation is the Navigation
            // of the bottom page of that stack, and it is cleaned as a second stack in the block
            // below.
            var rootStackPage = CurrentPage.Navigation?.NavigationStack;
            var tabNavigation = CurrentPage.Navigation;
            var loginStackNavigation = rootStackPage?.FirstOrDefault()?.Navigation;

            if (loginStackNavigation != null)
            {
                // Each check removes only the first page of that type. A second instance of the
                // same page type would stay on the stack.
                if (loginStackNavigation.NavigationStack.Any(x => x is FirstDocumentPage))
                {
                    loginStackNavigation.RemovePage(loginStackNavigation.NavigationStack.FirstOrDefault(x => x is FirstDocumentPage));
                }

                if (loginStackNavigation.NavigationStack.Any(x => x is SecondDocumentPage))
                {
                    loginStackNavigation.RemovePage(loginStackNavigation.NavigationStack.FirstOrDefault(x => x is SecondDocumentPage));
                }

                if (loginStackNavigation.NavigationStack.Any(x => x is ThirdDocumentPage))
                {
                    loginStackNavigation.RemovePage(loginStackNavigation.NavigationStack.FirstOrDefault(x => x is ThirdDocumentPage));
                }
            }

            // The same three page types are then removed from the current stack through this
            // page's own Navigation.
            if (rootStackPage != null)
            {
                if (rootStackPage.Any(x => x is FirstDocumentPage))
                {
                    tabNavigation.RemovePage(rootStackPage.FirstOrDefault(x => x is FirstDocumentPage));
                }

                if (rootStackPage.Any(x => x is SecondDocumentPage))
                {
                    tabNavigation.RemovePage(rootStackPage.FirstOrDefault(x => x is SecondDocumentPage));
                }

                if (rootStackPage.Any(x => x is ThirdDocumentPage))
                {
                    tabNavigation.RemovePage(rootStackPage.FirstOrDefault(x => x is ThirdDocumentPage));
                }
            }
        }
    }
}
