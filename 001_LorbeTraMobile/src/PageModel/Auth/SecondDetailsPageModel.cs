/*
 * Collects a driving licence type, number and expiry date, and runs in one of two modes chosen in
 * Init. Given a SubmitDocumentViewModel, it writes the licence fields into that model's DetailDTO,
 * submits them through IAuthService, and on success pushes FirstDocumentPageModel with the same
 * view model. Given anything else, it sets ExpiredLicenseUpdate, and Next instead builds an
 * UpdateLicenseDTO and pushes SecondDocumentPageModel with it. Every time the page appears, it
 * removes FirstDetailsPage from the navigation stacks so that back navigation skips it. IsValidate
 * must succeed before either path, because it is what fills the parsed expiry date used by both.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.Page.Auth;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class SecondDetailsPageModel : BasePageModel
    {
        private readonly IAuthService _authService;
        private ICommand _GoThirdPageCommand;
        public ICommand GoThirdPageCommand
        {
            get => _GoThirdPageCommand;
            set
            {
                if (Equals(_GoThirdPageCommand, value))
                    return;

                _GoThirdPageCommand = value;
                RaisePropertyChanged(nameof(GoThirdPageCommand));
            }
        }
        private ICommand _PopLicenseTypeCommand;
        public ICommand PopLicenseTypeCommand
        {
            get => _PopLicenseTypeCommand;
            set
            {
                if (Equals(_PopLicenseTypeCommand, value))
                    return;

                _PopLicenseTypeCommand = value;
                RaisePropertyChanged(nameof(PopLicenseTypeCommand));
            }
        }
        private ICommand _PopCountryCodeCommand;
        public ICommand PopCountryCodeCommand
        {
            get => _PopCountryCodeCommand;
            set
            {
                if (Equals(_PopCountryCodeCommand, value))
                    return;

                _PopCountryCodeCommand = value;
                RaisePropertyChanged(nameof(PopCountryCodeCommand));
            }
        }

        /// <summary>
        /// Defaults to the first of the two choices offered by the licence type picker.
        /// </summary>
        private string _LicenseType = AppResources.MalaysiaLicense;
        public string LicenseType
        {
            get => _LicenseType;
            set
            {
                if (string.Equals(_LicenseType, value, StringComparison.Ordinal))
                    return;

                _LicenseType = value;
                RaisePropertyChanged(nameof(LicenseType));
            }
        }

        private string _LicenseNumber;
        public string LicenseNumber
        {
            get => _LicenseNumber;
            set
            {
                if (string.Equals(_LicenseNumber, value, StringComparison.Ordinal))
                    return;

                _LicenseNumber = value;
                RaisePropertyChanged(nameof(LicenseNumber));
            }
        }

        /// <summary>
        /// The day, month and year are held as strings and are combined and parsed only in
        /// IsValidate.
        /// </summary>
        private string _ExpiryMonth;
        public string ExpiryMonth
        {
            get => _ExpiryMonth;
            set
            {
                if (string.Equals(_ExpiryMonth, value, StringComparison.Ordinal))
                    return;

                _ExpiryMonth = value;
                RaisePropertyChanged(nameof(ExpiryMonth));
            }
        }

        private string _ExpiryDay;
        public string ExpiryDay
        {
            get => _ExpiryDay;
            set
            {
                if (string.Equals(_ExpiryDay, value, StringComparison.Ordinal))
                    return;

                _ExpiryDay = value;
                RaisePropertyChanged(nameof(ExpiryDay));
            }
        }

        private string _ExpiryYear;
        public string ExpiryYear
        {
            get => _ExpiryYear;
            set
            {
                if (string.Equals(_ExpiryYear, value, StringComparison.Ordinal))
                    return;

                _ExpiryYear = value;
                RaisePropertyChanged(nameof(ExpiryYear));
            }
        }

        private string _PersonalPhoneNumberError;
        public string PersonalPhoneNumberError
        {
            get => _PersonalPhoneNumberError;
            set
            {
                if (string.Equals(_PersonalPhoneNumberError, value, StringComparison.Ordinal))
                    return;

                _PersonalPhoneNumberError = value;
                RaisePropertyChanged(nameof(PersonalPhoneNumberError));
            }
        }

        private string _LicenseNumberError;
        public string LicenseNumberError
        {
            get => _LicenseNumberError;
            set
            {
                if (string.Equals(_LicenseNumberError, value, StringComparison.Ordinal))
                    return;

                _LicenseNumberError = value;
                RaisePropertyChanged(nameof(LicenseNumberError));
            }
        }

        private string _LicenseExpiredError;
        public string LicenseExpiredError
        {
            get => _LicenseExpiredError;
            set
            {
                if (string.Equals(_LicenseExpiredError, value, StringComparison.Ordinal))
                    return;

                _LicenseExpiredError = value;
                RaisePropertyChanged(nameof(LicenseExpiredError));
            }
        }

        /// <summary>
        /// Set to true by Init whenever the init data is not a SubmitDocumentViewModel, including
        /// when it is null.
        /// </summary>
        private bool _ExpiredLicenseUpdate;
        public bool ExpiredLicenseUpdate
        {
            get => _ExpiredLicenseUpdate;
            set
            {
                if (_ExpiredLicenseUpdate == value)
                    return;

                _ExpiredLicenseUpdate = value;
                RaisePropertyChanged(nameof(ExpiredLicenseUpdate));
            }
        }

        /// <summary>
        /// Written by IsValidate on every parse attempt and left at DateTime's default value when
        /// parsing fails. It is read only after validation succeeds.
        /// </summary>
        private DateTime _ValidLicenceExpiredDate;
        /// <summary>
        /// Taken from the view model in Init and never set in update mode, which does not read it.
        /// </summary>
        private SubmitPersonalDetailDTO _dto;
        private SubmitDocumentViewModel _vm;

        public SecondDetailsPageModel(IAuthService authService)
        {
            _authService = authService;
            
            GoThirdPageCommand = new Command(async () => await GoThirdPageAsync());
            PopLicenseTypeCommand = new Command(async () => await PopLicenseTypeAsync());
            // Passes the command parameter's ToString() to the country code page as its init data.
            PopCountryCodeCommand = new Command<object>(async (type) => await PopCountryCodeAsync(type.ToString()));
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // The view model is kept so it can be forwarded to the next page after a successful
            // submit.
            if (initData is SubmitDocumentViewModel vm)
            {
                _vm = vm;
                _dto = _vm.DetailDTO;
            }
            else
            {
                ExpiredLicenseUpdate = true;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Runs on every appearance, not only the first.
            RemovePreviousPage();
        }

        private async Task PopCountryCodeAsync(string type)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<CountryCodePageModel>(type);

            IsPressEnabled = true;
        }

        private async Task PopLicenseTypeAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // The popup offers the two licence types with the current one passed as the current
            // choice. A null or empty result leaves LicenseType as it was.
            var result = await PopupUtils.ShowSelectListPopupAsync(new System.Collections.Generic.List<SelectionModel>() { new SelectionModel() { Value = AppResources.MalaysiaLicense }
                , new SelectionModel() { Value = AppResources.InternationalLicense } }, AppResources.SelectLicenseType, LicenseType);
            if (!string.IsNullOrEmpty(result))
                LicenseType = result;

            IsPressEnabled = true;
        }

        /// <summary>
        /// Checks fields in order and stops at the first failure, so at most one error text is set
        /// per call.
        /// </summary>
        private bool IsValidate()
        {
            if (string.IsNullOrEmpty(LicenseNumber))
            {
                LicenseNumberError = string.Format(AppResources.IsRequired, AppResources.LicenseNumber) + " ";
                return false;
            }
            // Only null is caught here. An empty day, month or year falls through to the parse
            // below, fails, and shows the invalid-date message instead.
            if (ExpiryDay == null || ExpiryMonth == null || ExpiryYear == null)
            {
                LicenseExpiredError = AppResources.FillinRequiredField;
                return false;
            }
            // The three parts are joined with dashes and must match dd-MM-yyyy exactly in the
            // invariant culture. A day beyond the end of its month fails, just as badly formed
            // text does.
            bool success = DateTime.TryParseExact(ExpiryDay + "-" + ExpiryMonth + "-" + ExpiryYear, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture,
                                    System.Globalization.DateTimeStyles.None, out DateTime valid);
            _ValidLicenceExpiredDate = valid;
            if (!success)
            {
                LicenseExpiredError = AppResources.InvalidDate;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation runs before the press guard, so field errors show even while another press is
        /// active.
        /// </summary>
        private async Task GoThirdPageAsync()
        {
            if (!IsValidate()) return;

            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // Update mode skips the personal-detail submission and hands the licence data straight
            // to the document page.
            if (ExpiredLicenseUpdate)
            {
                var dto = new UpdateLicenseDTO();
                dto.LicenseNumber = LicenseNumber;
                dto.LicenseExpiryDate = _ValidLicenceExpiredDate;

                await CoreMethods.PushPageModel<SecondDocumentPageModel>(dto);
            }
            else if (await SubmitPersonalDetail())
            {
                await CoreMethods.PushPageModel<FirstDocumentPageModel>(_vm);
            }

            IsPressEnabled = true;
        }

        private async Task<bool> SubmitPersonalDetail()
        {
            // The loading popup covers only the service call and is hidden before the result is
            // returned.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            _dto.LicenseNumber = LicenseNumber;
            _dto.LicenseExpiryDate = _ValidLicenceExpiredDate;

            var submitted = await _authService.SubmitPersonalDetail(_dto);
            await PopupUtils.HideLoadingPopupAsync();

            return submitted;
        }

        /// <summary>
        /// Looks at two stacks: the navigation of the current page, and that of the first page in
        /// its stack. From each, it removes the first FirstDetailsPage found, so Back from here
        /// does not return to it.
        /// </summary>
        private void RemovePreviousPage()
        {
            var navStack = CurrentPage.Navigation?.NavigationStack;
            var beforeLoginPage = navStack?.FirstOrDefault()?.Navigation;

            // Both null-conditional chains guard against a page that has no navigation context
            // yet.
            if (beforeLoginPage != null
                && beforeLoginPage.NavigationStack.Any(x => x is FirstDetailsPage))
            {
                beforeLoginPage.RemovePage(beforeLoginPage.NavigationStack.FirstOrDefault(x => x is FirstDetailsPage));
            }

            if (navStack != null 
                && navStack.Any(x => x is FirstDetailsPage))
            {
                CurrentPage.Navigation.RemovePage(navStack.FirstOrDefault(x => x is FirstDetailsPage));
            }
        }

        /// <summary>
        /// Only forwards to the base class; this class reads none of the returned data itself.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
        }
    }
}
