/*
 * Collects a sign-up applicant's personal details (name, identity number and its issuing country,
 * date of birth, age, race, gender and postal address), validates them and passes them on as a
 * SubmitPersonalDetailDTO. Init receives the SubmitDocumentViewModel that is carried from page to
 * page, and ViewIsAppearing loads the state list once. The two pickers fill ICCountry, through
 * ReverseInit after the country page pops, and State, through a popup. GoSecondPageAsync must run
 * IsValidate before it builds the DTO, because validation is what stores the parsed birth date;
 * the filled view model is then pushed to SecondDetailsPageModel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Auth;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    /// <summary>
    /// Bindable page model for the first step of the personal-details form. IsPressEnabled comes
    /// from BasePageModel and is used here to block a second tap while a page push or popup is
    /// still running.
    /// </summary>
    public class FirstDetailsPageModel : BasePageModel
    {
        readonly IUserService _userService;
        readonly ISharedService _sharedService;

        /// <summary>
        /// Each bindable property below follows the same pattern: the setter returns early when the
        /// value is unchanged, so bound views are not refreshed by a repeated assignment of the
        /// same value.
        /// </summary>
        ICommand _popCountryNameCommand;
        public ICommand PopCountryNameCommand
        {
            get
            {
                return _popCountryNameCommand;
            }
            set
            {
                if (object.Equals(_popCountryNameCommand, value))
                    return;
                _popCountryNameCommand = value;
                RaisePropertyChanged("PopCountryNameCommand");
            }
        }



        ICommand _popStateNameCommand;
        public ICommand PopStateNameCommand
        {
            get
            {
                return _popStateNameCommand;
            }
            set
            {
                if (object.Equals(_popStateNameCommand, value))
                    return;
                _popStateNameCommand = value;
                RaisePropertyChanged("PopStateNameCommand");
            }
        }



        ICommand _goSecondPageCommand;
        public ICommand GoSecondPageCommand
        {
            get
            {
                return _goSecondPageCommand;
            }
            set
            {
                if (object.Equals(_goSecondPageCommand, value))
                    return;
                _goSecondPageCommand = value;
                RaisePropertyChanged("GoSecondPageCommand");
            }
        }

        /// <summary>
        /// Terms of service and privacy policy open in the browser, at the addresses the sign-up
        /// page opens.
        /// </summary>
        public ICommand GoTermPageCommand { get; }
        public ICommand PrivacyDetailPageCommand { get; }




        /// <summary>
        /// string.Equals is an ordinal comparison that treats two nulls as equal, so assigning null
        /// over null raises no change event.
        /// </summary>
        string _firstName;
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                if (string.Equals(_firstName, value))
                    return;
                _firstName = value;
                RaisePropertyChanged("FirstName");
            }
        }




        string _lastName;
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                if (string.Equals(_lastName, value))
                    return;
                _lastName = value;
                RaisePropertyChanged("LastName");
            }
        }




        string _identificationNumber;
        public string IdentificationNumber
        {
            get
            {
                return _identificationNumber;
            }
            set
            {
                if (string.Equals(_identificationNumber, value))
                    return;
                _identificationNumber = value;
                RaisePropertyChanged("IdentificationNumber");
            }
        }



        /// <summary>
        /// Starts as the localized placeholder text rather than null. BorderColor and IsValidate
        /// both read "still equal to AppResources.Country" as meaning no country has been picked
        /// yet.
        /// </summary>
        string _icCountry = AppResources.Country;
        public string ICCountry
        {
            get
            {
                return _icCountry;
            }
            set
            {
                if (string.Equals(_icCountry, value))
                    return;
                _icCountry = value;
                // BorderColor is computed from ICCountry and has no setter of its own, so it must
                // be notified here. Without this, the entry border would keep its old color after
                // a country is picked.
                RaisePropertyChanged("BorderColor");
                RaisePropertyChanged("ICCountry");
            }
        }




        string _address1;
        public string Address1
        {
            get
            {
                return _address1;
            }
            set
            {
                if (string.Equals(_address1, value))
                    return;
                _address1 = value;
                RaisePropertyChanged("Address1");
            }
        }




        string _address2;
        public string Address2
        {
            get
            {
                return _address2;
            }
            set
            {
                if (string.Equals(_address2, value))
                    return;
                _address2 = value;
                RaisePropertyChanged("Address2");
            }
        }



        /// <summary>
        /// Starts as the placeholder AppResources.State. IsValidate rejects the address while it
        /// still holds that text, and GoSecondPageAsync maps the chosen name back to a state id.
        /// </summary>
        string _state = AppResources.State;
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                if (string.Equals(_state, value))
                    return;
                _state = value;
                RaisePropertyChanged("State");
            }
        }




        string _city;
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                if (string.Equals(_city, value))
                    return;
                _city = value;
                RaisePropertyChanged("City");
            }
        }




        string _postcode;
        public string Postcode
        {
            get
            {
                return _postcode;
            }
            set
            {
                if (string.Equals(_postcode, value))
                    return;
                _postcode = value;
                RaisePropertyChanged("Postcode");
            }
        }




        string _addressCountry;
        public string AddressCountry
        {
            get
            {
                return _addressCountry;
            }
            set
            {
                if (string.Equals(_addressCountry, value))
                    return;
                _addressCountry = value;
                RaisePropertyChanged("AddressCountry");
            }
        }




        /// <summary>
        /// Kept as text so it can bind straight to an entry. IsValidate requires it to parse as an
        /// int; for example "25" passes, while "25 years" raises NumericField.
        /// </summary>
        string _age;
        public string Age
        {
            get
            {
                return _age;
            }
            set
            {
                if (string.Equals(_age, value))
                    return;
                _age = value;
                RaisePropertyChanged("Age");
            }
        }




        string _race;
        public string Race
        {
            get
            {
                return _race;
            }
            set
            {
                if (string.Equals(_race, value))
                    return;
                _race = value;
                RaisePropertyChanged("Race");
            }
        }




        string _gender;
        public string Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                if (string.Equals(_gender, value))
                    return;
                _gender = value;
                RaisePropertyChanged("Gender");
            }
        }



        bool _isVehicleStatus = false;
        public bool IsVehicleStatus
        {
            get { return _isVehicleStatus; }
            set
            {
                if (_isVehicleStatus == value)
                    return;
                _isVehicleStatus = value;
                RaisePropertyChanged("IsVehicleStatus");
            }
        }




        /// <summary>
        /// The error properties are set only by IsValidate. Each call sets at most one of them: the
        /// message for the first field group that fails.
        /// </summary>
        string _ageError;
        public string AgeError
        {
            get
            {
                return _ageError;
            }
            set
            {
                if (string.Equals(_ageError, value))
                    return;
                _ageError = value;
                RaisePropertyChanged("AgeError");
            }
        }




        string _raceError;
        public string RaceError
        {
            get
            {
                return _raceError;
            }
            set
            {
                if (string.Equals(_raceError, value))
                    return;
                _raceError = value;
                RaisePropertyChanged("RaceError");
            }
        }




        string _genderError;
        public string GenderError
        {
            get
            {
                return _genderError;
            }
            set
            {
                if (string.Equals(_genderError, value))
                    return;
                _genderError = value;
                RaisePropertyChanged("GenderError");
            }
        }




        string _nameError;
        public string NameError
        {
            get
            {
                return _nameError;
            }
            set
            {
                if (string.Equals(_nameError, value))
                    return;
                _nameError = value;
                RaisePropertyChanged("NameError");
            }
        }




        string _icError;
        public string ICError
        {
            get
            {
                return _icError;
            }
            set
            {
                if (string.Equals(_icError, value))
                    return;
                _icError = value;
                RaisePropertyChanged("ICError");
            }
        }




        string _addressError;
        public string AddressError
        {
            get
            {
                return _addressError;
            }
            set
            {
                if (string.Equals(_addressError, value))
                    return;
                _addressError = value;
                RaisePropertyChanged("AddressError");
            }
        }




        string _dobError;
        public string DOBError
        {
            get
            {
                return _dobError;
            }
            set
            {
                if (string.Equals(_dobError, value))
                    return;
                _dobError = value;
                RaisePropertyChanged("DOBError");
            }
        }




        /// <summary>
        /// Day, month and year of birth are entered separately and joined as "dd-MM-yyyy". For
        /// example, Day "05", Month "11", Year "1990" gives "05-11-1990", which parses. Day "5"
        /// fails, because exact "dd" needs two digits, and "31-02-1990" fails because that date
        /// does not exist.
        /// </summary>
        string _dobExpiryMonth;
        public string DOBExpiryMonth
        {
            get
            {
                return _dobExpiryMonth;
            }
            set
            {
                if (string.Equals(_dobExpiryMonth, value))
                    return;
                _dobExpiryMonth = value;
                RaisePropertyChanged("DOBExpiryMonth");
            }
        }




        string _dobExpiryDay;
        public string DOBExpiryDay
        {
            get
            {
                return _dobExpiryDay;
            }
            set
            {
                if (string.Equals(_dobExpiryDay, value))
                    return;
                _dobExpiryDay = value;
                RaisePropertyChanged("DOBExpiryDay");
            }
        }




        string _dobExpiryYear;
        public string DOBExpiryYear
        {
            get
            {
                return _dobExpiryYear;
            }
            set
            {
                if (string.Equals(_dobExpiryYear, value))
                    return;
                _dobExpiryYear = value;
                RaisePropertyChanged("DOBExpiryYear");
            }
        }

        /// <summary>
        /// Written by IsValidate and read by GoSecondPageAsync, so it only holds the current input
        /// right after a successful validation. A failed parse leaves DateTime.MinValue here.
        /// </summary>
        DateTime _ValidDOBDate;

        /// <summary>
        /// Shows the secondary entry-border color while ICCountry is still the placeholder, and the
        /// primary button color once a real country has been chosen.
        /// </summary>
        public Color BorderColor
        {
            get => (ICCountry == AppResources.Country) ? Utils.GetSecondaryEntryBorderColor() : Utils.GetPrimaryButtonColor();
        }

        /// <summary>
        /// Defaults to true. While it is true, no issuing country needs to be picked, the DTO
        /// country is the fixed text "Malaysia", and the documents are marked as not belonging to a
        /// foreigner.
        /// </summary>
        bool _isMalaysiaChecked = true;
        public bool IsMalaysiaChecked
        {
            get { return _isMalaysiaChecked; }
            set
            {
                if (_isMalaysiaChecked == value)
                    return;
                _isMalaysiaChecked = value;
                RaisePropertyChanged("IsMalaysiaChecked");
            }
        }

        /// <summary>
        /// The view model handed over by Init. GoSecondPageAsync fills its DetailDTO and
        /// Documents.IsForeigner, then passes it on to the next page.
        /// </summary>
        public SubmitDocumentViewModel _vm;
        /// <summary>
        /// A cache of states from the shared service. It stays empty until ViewIsAppearing's fetch
        /// completes, and until then the state picker does nothing.
        /// </summary>
        List<StateDTO> States = new List<StateDTO>();

        /// <summary>
        /// Each command wraps an async method in a lambda. The Command fires it without waiting, so
        /// the IsPressEnabled guards inside the methods are what stop overlapping runs.
        /// </summary>
        public FirstDetailsPageModel(ISharedService sharedService, IUserService userService)
        {
            _userService = userService;
            _sharedService = sharedService;
            PopCountryNameCommand = new Command(async () => await PopCountryNameAsync());
            PopStateNameCommand = new Command(async () => await PopStateNameAsync());
            GoSecondPageCommand = new Command(async () => await GoSecondPageAsync());
            GoTermPageCommand = new Command(async () => await Browser.OpenAsync("https://www.rentalapp.example/term-of-service/"));
            PrivacyDetailPageCommand = new Command(async () => await Browser.OpenAsync("https://www.rentalapp.example/privacy-policy/"));
        }

        /// <summary>
        /// Keeps initData only when it is a SubmitDocumentViewModel. Any other data, or null,
        /// leaves _vm as it was.
        /// </summary>
        public async override void Init(object initData)
        {
            base.Init(initData);

            //Model item passing
            if (initData != null)
            {
                var vm = initData as SubmitDocumentViewModel;
                if (vm != null)
                {
                    _vm = vm;
                }
            }
        }

        /// <summary>
        /// Fetches only while the cache is empty, so coming back from later pages does not reload
        /// the list. If a fetch returns an empty list, the next appearance tries again.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (States.Count == 0)
            {
                States = await _sharedService.GetAllStates();
            }
        }

        /// <summary>
        /// Checks the field groups in a fixed order and stops at the first failure. Because of this
        /// order, the birth date is parsed and stored in _ValidDOBDate before age, race, gender and
        /// address are checked.
        /// </summary>
        bool IsValidate()
        {
            if (
                string.IsNullOrEmpty(FirstName) ||
                string.IsNullOrEmpty(LastName))
            {
                NameError = AppResources.FillinRequiredField;
                return false;
            }

            // The identity number is always required. The country check applies only when the
            // Malaysia option is off: a foreign applicant must pick a country so that ICCountry is
            // no longer the placeholder.
            if (
                string.IsNullOrEmpty(IdentificationNumber) ||
                (!IsMalaysiaChecked && ICCountry == AppResources.Country)
                )
            {
                ICError = AppResources.FillinRequiredField;
                return false;
            }

            // Only null is caught here. Empty strings pass this check and then fail the exact date
            // parse below with InvalidDate.
            if (DOBExpiryDay == null || DOBExpiryMonth == null || DOBExpiryYear == null)
            {
                DOBError = AppResources.FillinRequiredField;
                return false;
            }

            // Parsed with the invariant culture and a fixed format, so the device's regional
            // settings do not change how the date is read.
            var validity = DateTime.TryParseExact($"{DOBExpiryDay}-{DOBExpiryMonth}-{DOBExpiryYear}", "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime Date3);
            _ValidDOBDate = Date3;
            if (!validity)
            {
                DOBError = AppResources.InvalidDate;
                return false;
            }

            if (string.IsNullOrEmpty(Age))
            {
                AgeError = AppResources.FillinRequiredField;
                return false;
            }

            if (!int.TryParse(Age, out int age))
            {
                AgeError = AppResources.NumericField;
                return false;
            }


            if (string.IsNullOrEmpty(Race))
            {
                RaceError = AppResources.FillinRequiredField;
                return false;
            }

            if (string.IsNullOrEmpty(Gender))
            {
                GenderError = AppResources.FillinRequiredField;
                return false;
            }

            // Address2 is the only optional address field.
            if (
                string.IsNullOrEmpty(Address1) ||
                string.IsNullOrEmpty(Postcode) ||
                string.IsNullOrEmpty(City) ||
                State == AppResources.State)

            {
                AddressError = AppResources.FillinRequiredField;
                return false;
            }

            // Checking this here ensures that the later int.Parse(Postcode) in GoSecondPageAsync
            // cannot throw. For example, "50450" passes, while "50450A" raises NumericField.
            if (!int.TryParse(Postcode, out int postcode))
            {
                AddressError = AppResources.NumericField;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation runs before the press guard, so an invalid form returns at once and never
        /// leaves IsPressEnabled switched off.
        /// </summary>
        async Task GoSecondPageAsync()
        {
            if (!IsValidate())
                return;

            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            var country = _userService.GetCountryName();

            // StateId is found by matching the chosen state name against the cached list, and
            // falls back to 0 when no name matches. Address joins the two lines with one space:
            // "12 Main St" and "Block B" give "12 Main St Block B". PostalCode goes through
            // int.Parse, so "01000" is stored as 1000.
            var dto = new SubmitPersonalDetailDTO
            {
                FirstName = FirstName,
                LastName = LastName,

                IcPassport = IdentificationNumber,
                City = City,
                Country = IsMalaysiaChecked ? "Malaysia" : ICCountry,

                StateId = (States.FirstOrDefault(x => x.Name == State)?.Id) ?? 0,
                PostalCode = int.Parse(Postcode),
                Address = Address1 + " " + Address2,
                AddressOne = Address1,
                AddressTwo = Address2,

                //from Validate
                DOB = _ValidDOBDate,
                Age = Age,
                Gender = Gender,
                Race = Race
            };

            // Both assignments write into the shared view model, so the next page receives this
            // step's data by reference instead of as a copy.
            _vm.DetailDTO = dto;
            _vm.Documents.IsForeigner = !IsMalaysiaChecked;

            // IsPressEnabled is switched back on only after the push has completed.
            await CoreMethods.PushPageModel<SecondDetailsPageModel>(_vm);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Opens the country list without passing any data. The chosen country name comes back to
        /// this page through ReverseInit.
        /// </summary>
        async Task PopCountryNameAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<CountryNamePageModel>();

            IsPressEnabled = true;
        }

        /// <summary>
        /// Returns before switching off IsPressEnabled when no states are loaded yet, so the button
        /// stays usable. Each state name becomes one popup entry, and the current State is passed
        /// in as the preselected value.
        /// </summary>
        async Task PopStateNameAsync()
        {
            if (!IsPressEnabled)
                return;

            if (States.Count <= 0)
                return;
            IsPressEnabled = false;

            var popSelectionModel = new List<SelectionModel>();
            foreach (var item in States)
            {
                popSelectionModel.Add(new SelectionModel() { Value = item.Name });
            }

            var popValue = await PopupUtils.ShowSelectListPopupAsync(popSelectionModel, AppResources.State, State);
            // A null or empty result, such as a dismissed popup, keeps the previously chosen
            // state.
            if (!string.IsNullOrEmpty(popValue))
            {
                State = popValue;
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// Accepts only a non-empty string as the returned country. Other return types and empty
        /// text leave ICCountry unchanged, placeholder included. The local variable shares the
        /// property's name, which is why the assignment uses this.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            var ICCountry = returnedData as string;
            if (ICCountry != null)
            {
                if (!string.IsNullOrEmpty(ICCountry))
                {
                    this.ICCountry = returnedData.ToString();
                }
            }
        }
    }
}
