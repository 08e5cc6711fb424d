/*
 * Shows the terms and privacy policy consent step for a car whose Id arrives as init data. It
 * moves on to that car's OTP page only once both agreements are ticked. Each time the page
 * appears, it removes the second document upload page from the navigation stack, so going back
 * from here skips that page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.OwnerCars;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class OwnerDocTncPageModel : BasePageModel
    {
        private ICommand _proceedCommand;
        public ICommand ProceedCommand
        {
            get => _proceedCommand;
            set
            {
                if (Equals(_proceedCommand, value))
                    return;

                _proceedCommand = value;
                RaisePropertyChanged();
            }
        }

        private bool _isTncChecked;
        public bool IsTncChecked
        {
            get => _isTncChecked;
            set
            {
                if (_isTncChecked == value)
                    return;

                _isTncChecked = value;
                RaisePropertyChanged();
            }
        }

        private bool _isPPChecked;
        public bool IsPPChecked
        {
            get => _isPPChecked;
            set
            {
                if (_isPPChecked == value)
                    return;

                _isPPChecked = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Stays 0 unless Init receives an int; that value is passed on to the OTP page.
        /// </summary>
        private int _carId;
        public int CarId
        {
            get => _carId;
            set
            {
                if (_carId == value)
                    return;

                _carId = value;
                RaisePropertyChanged();
            }
        }

        private string _tncDesc;
        public string TncDesc
        {
            get => _tncDesc;
            set
            {
                if (string.Equals(_tncDesc, value, StringComparison.Ordinal))
                    return;

                _tncDesc = value;
                RaisePropertyChanged();
            }
        }

        private string _privacyPolicyDesc;
        public string PrivacyPolicyDesc
        {
            get => _privacyPolicyDesc;
            set
            {
                if (string.Equals(_privacyPolicyDesc, value, StringComparison.Ordinal))
                    return;

                _privacyPolicyDesc = value;
                RaisePropertyChanged();
            }
        }

        public OwnerDocTncPageModel()
        {
            // The privacy policy text is fetched once, when the page model is built.
            PrivacyPolicyDesc = Utils.GetPrivacyPolicy();

            ProceedCommand = new Command(async () => await ProceedAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is int id)
            {
                CarId = id;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            RemovePageBefore();
        }

        async Task ProceedAsync()
        {
            // Both boxes must be ticked; otherwise an alert is shown and IsPressEnabled is left as
            // it was.
            if (!IsTncChecked || !IsPPChecked)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.ReadAndAgree, "Ok", true);
                return;
            }
            // Ignores further taps while the push below is awaited.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<OwnerOTPPageModel>(CarId, false, true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Looks for OwnerUploadDocument2Page in two stacks and removes the first match in each.
        /// The first is the Navigation of the first page in the current stack; the second is the
        /// current page's own stack. Both lookups use null-conditional access, so a missing
        /// Navigation or an empty stack removes nothing.
        /// </summary>
        void RemovePageBefore()
        {
            var navStack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            var navigationStackDocStack = navStack?.FirstOrDefault()?.Navigation;

            if (navigationStackDocStack != null)
            {
                // Any is checked first so that RemovePage is never called with null.
                if (navigationStackDocStack.NavigationStack.Any(x => x is OwnerUploadDocument2Page))
                {
                    navigationStackDocStack.RemovePage(navigationStackDocStack.NavigationStack.FirstOrDefault(x => x is OwnerUploadDocument2Page));
                }
            }

            if (navStack != null)
            {
                if (navStack.Any(x => x is OwnerUploadDocument2Page))
                {
                    navigation.RemovePage(navStack.FirstOrDefault(x => x is OwnerUploadDocument2Page));
                }
            }
        }
    }
}
