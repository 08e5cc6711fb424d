/*
 * Shows and edits the signed-in user's profile, loading it from the auth service each time the
 * page appears and fetching the state list once. The profile fields are displayed, but only the
 * address part is sent back. A valid address goes to the auth service as a LocationDTO, and the
 * page pops after a successful save. The commands for picking a state, taking a face photo and
 * opening a photo are built in the constructor. The state, photo and save actions share the base
 * IsPressEnabled flag so that only one of them runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Utilities;
using FreshMvvm;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;
using DependencyService = Xamarin.Forms.DependencyService;

namespace LorbeTra.Mobile.PageModel.Auth
{
    /// <summary>
    /// Bindable state for the profile edit screen. Each property setter returns early on an equal
    /// value, so PropertyChanged fires only when the value really changes.
    /// </summary>
    public class EditProfilePageModel : BasePageModel
    {
        public ICommand OpenCameraCommand
        {
            get => _openCameraCommand;
            set
            {
                if (Equals(_openCameraCommand, value)) return;
                _openCameraCommand = value;
                RaisePropertyChanged(nameof(OpenCameraCommand));
            }
        }

        public ICommand UpdateAddressCommand
        {
            get => _updateAddressCommand;
            set
            {
                if (Equals(_updateAddressCommand, value)) return;
                _updateAddressCommand = value;
                RaisePropertyChanged(nameof(UpdateAddressCommand));
            }
        }

        public ICommand SelectStateCommand
        {
            get => _selectStateCommand;
            set
            {
                if (Equals(_selectStateCommand, value)) return;
                _selectStateCommand = value;
                RaisePropertyChanged(nameof(SelectStateCommand));
            }
        }

        public ICommand PopImageCommand
        {
            get => _popImageCommand;
            set
            {
                if (Equals(_popImageCommand, value)) return;
                _popImageCommand = value;
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }

        public string Address1
        {
            get => _address1;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "main st" to "Main St" counts
                // as a change and notifies.
                if (string.Equals(_address1, value, StringComparison.Ordinal)) return;
                _address1 = value;
                RaisePropertyChanged(nameof(Address1));
            }
        }

        public string Address2
        {
            get => _address2;
            set
            {
                if (string.Equals(_address2, value, StringComparison.Ordinal)) return;
                _address2 = value;
                RaisePropertyChanged(nameof(Address2));
            }
        }

        public string State
        {
            get => _state;
            set
            {
                if (string.Equals(_state, value, StringComparison.Ordinal)) return;
                _state = value;
                RaisePropertyChanged(nameof(State));
            }
        }

        public string Postcode
        {
            get => _postcode;
            set
            {
                if (string.Equals(_postcode, value, StringComparison.Ordinal)) return;
                _postcode = value;
                RaisePropertyChanged(nameof(Postcode));
            }
        }

        public string City
        {
            get => _city;
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal)) return;
                _city = value;
                RaisePropertyChanged(nameof(City));
            }
        }

        public string AddressError
        {
            get => _addressError;

            set
            {
                if (string.Equals(_addressError, value, StringComparison.Ordinal)) return;
                _addressError = value;
                RaisePropertyChanged(nameof(AddressError));
            }
        }

        public string Phone
        {
            get => _phone;

            set
            {
                if (string.Equals(_phone, value, StringComparison.Ordinal)) return;
                _phone = value;
                RaisePropertyChanged(nameof(Phone));
            }
        }

        public string Email
        {
            get => _email;

            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal)) return;
                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        public string Name
        {
            get => _name;

            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public DateTime? DOB
        {
            get => _dob;

            set
            {
                // Nullable DateTime values are compared by value, so setting null over null, or
                // the same date again, raises no notification.
                if (Equals(DOB, value)) return;
                _dob = value;
                RaisePropertyChanged(nameof(DOB));
            }
        }

        public DateTime? LicenseExpiryDate
        {
            get => _licenseExpiryDate;

            set
            {
                if (Equals(LicenseExpiryDate, value)) return;
                _licenseExpiryDate = value;
                RaisePropertyChanged(nameof(LicenseExpiryDate));
            }
        }

        public List<StateDTO> States
        {
            get => _states;
            set
            {
                // Lists are compared by reference: a new list with the same items still notifies,
                // while adding to the current list in place does not.
                if (Equals(States, value)) return;
                _states = value;
                RaisePropertyChanged(nameof(States));
            }
        }

        public int SelectedStateId
        {
            get => _selectedStateId;
            set
            {
                if (_selectedStateId == value) return;
                _selectedStateId = value;
                RaisePropertyChanged(nameof(SelectedStateId));
            }
        }

        public ImageSource UploadedImage
        {
            get => _uploadedImage;
            set
            {
                if (Equals(_uploadedImage, value)) return;
                _uploadedImage = value;
                RaisePropertyChanged(nameof(UploadedImage));
            }
        }

        private readonly IAuthService _authService;
        private readonly ISharedService _sharedService;
        private ICommand _openCameraCommand;
        private ICommand _updateAddressCommand;
        private ICommand _selectStateCommand;
        private ICommand _popImageCommand;
        private string _address1;
        private string _address2;
        private string _state;
        private string _postcode;
        private string _city;
        private string _addressError;
        private string _phone;
        private string _email;
        private string _name;
        private DateTime? _dob;
        private DateTime? _licenseExpiryDate;
        private int _selectedStateId;
        /// <summary>
        /// Starts empty rather than null, so the Count checks in SelectStateAsync and
        /// ViewIsAppearing work before the states are loaded.
        /// </summary>
        private List<StateDTO> _states = new List<StateDTO>();
        /// <summary>
        /// The string converts implicitly to an ImageSource. It stays the placeholder until a
        /// profile photo URL or a camera shot replaces it.
        /// </summary>
        private ImageSource _uploadedImage = "ic_round_profile";
        /// <summary>
        /// Kept in a field because the stream factory built in OpenCameraAsync reads it each time
        /// the image asks for a stream.
        /// </summary>
        private MediaFile _facePhotoMedia;

        public EditProfilePageModel(IAuthService authService, ISharedService sharedService)
        {
            _authService = authService;
            _sharedService = sharedService;
            OpenCameraCommand = new Command(async () => { await OpenCameraAsync(); });
            UpdateAddressCommand = new Command(async () => { await UpdateAddressAsync(); });
            SelectStateCommand = new Command(async () => { await SelectStateAsync(); });
            // The command parameter is turned into the photo URL with ToString and handed to
            // PopImageAsync.
            PopImageCommand = new Command(async obj => { await PopImageAsync(obj.ToString()); });
        }

        private async Task SelectStateAsync()
        {
            // IsPressEnabled is checked, cleared and then set again at the end, so a second tap
            // during the popup does nothing.
            if (!IsPressEnabled) return;
            // With no states loaded the popup is never shown and the flag is left untouched.
            if (States.Count <= 0) return;
            IsPressEnabled = false;
            var list = new List<SelectionModel>();
            // Only the names go into the popup, so the chosen name is mapped back to its Id below.
            foreach (var stateDTO in States) list.Add(new SelectionModel {Value = stateDTO.Name});

            var selected = await PopupUtils.ShowSelectListPopupAsync(list, AppResources.State, State);
            // A null or empty result leaves both State and SelectedStateId as they were.
            if (!string.IsNullOrEmpty(selected))
            {
                State = selected;
                // Matches by name and takes the first state with that name if names repeat.
                SelectedStateId = States.FirstOrDefault(x => x.Name == selected).Id;
            }

            IsPressEnabled = true;
        }


        /// <summary>
        /// Runs on every appearance. The profile is fetched first so that State holds the saved
        /// state name before it is mapped to an Id.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Each appearance reloads the profile and overwrites any fields edited but not saved.
            await GetUserProfile();
            // States are fetched only while the list is empty, so later appearances reuse the
            // loaded list.
            if (States.Count == 0)
            {
                States = await _sharedService.GetAllStates();
                // If the saved state is "Perak" and no loaded state has that name, SelectedStateId
                // becomes 0.
                if (!string.IsNullOrEmpty(State)) SelectedStateId = States.FirstOrDefault(x => x.Name == State)?.Id ?? 0;
            }
        }


        private async Task GetUserProfile()
        {
            var result = await _authService.GetUserProfile();
            // A null profile leaves every field at its current value.
            if (result != null)
            {
                DOB = result.DOB;
                LicenseExpiryDate = result.LicenseExpiryDate;
                Email = result.Email;
                Name = result.Name;
                Phone = result.PhoneNumber;
                // An empty photo URL keeps the placeholder or the image already shown.
                if (!string.IsNullOrEmpty(result.PhotoUrl)) UploadedImage = result.PhotoUrl;

                // Without an address only the personal fields are filled, and the address fields
                // keep their values.
                if (result.Address != null)
                {
                    Address1 = result.Address.AddressOne;
                    Address2 = result.Address.AddressTwo;
                    City = result.Address.CityName;
                    State = result.Address.StateName;
                    Postcode = result.Address.PostalCode.ToString();
                }
            }
        }

        private async Task PopImageAsync(string photoUrl)
        {
            // Pushes the popup page onto the current page's navigation stack with the given URL.
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Checks Address1, City, Postcode and State in that order and stops at the first empty
        /// one; all share one message (a postcode that is not a whole number has its own), and
        /// AddressError is never cleared here once set. Address2 is optional.
        /// </summary>
        private bool IsValidate()
        {
            if (string.IsNullOrEmpty(Address1))
            {
                AddressError = AppResources.FillinRequiredField;

                return false;
            }

            if (string.IsNullOrEmpty(City))
            {
                AddressError = AppResources.FillinRequiredField;
                return false;
            }

            if (string.IsNullOrEmpty(Postcode))
            {
                AddressError = AppResources.FillinRequiredField;
                return false;
            }

            // As on the first details page, the postcode is stored as a number.
            if (!int.TryParse(Postcode, out _))
            {
                AddressError = AppResources.NumericField;
                return false;
            }

            if (string.IsNullOrEmpty(State))
            {
                AddressError = AppResources.FillinRequiredField;
                return false;
            }

            return true;
        }

        private async Task UpdateAddressAsync()
        {
            // Validation runs before the press guard, so AddressError is updated even when another
            // action is busy.
            if (!IsValidate()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;
            var request = new LocationDTO();
            // The Id comes from the state picker or from the name match in ViewIsAppearing, and is
            // 0 if neither found a match.
            request.StateId = SelectedStateId;
            request.CityName = City;
            var postCodeInt = 0;
            // IsValidate has checked that the postcode is a whole number.
            int.TryParse(Postcode, out postCodeInt);
            // The postcode is sent as a number, so "08000" is sent as 8000.
            request.PostalCode = postCodeInt;
            request.AddressOne = Address1;
            request.AddressTwo = Address2;
            // Address1 "12 Jalan Satu" with an empty Address2 gives "12 Jalan Satu " with a
            // trailing space.
            request.Address = Address1 + " " + Address2;
            // On failure the page stays open with its fields kept, and the flag is set again so
            // the user can retry.
            if (await _authService.UpdateUserAddress(request))
            {
                var toast = DependencyService.Get<IToastMessage>();
                toast.ShowLongToast("Updated");

                // The flag is set again only after the pop finishes.
                await CoreMethods.PopPageModel();
            }

            IsPressEnabled = true;
        }

        private async Task OpenCameraAsync()
        {
            // Permission is checked before the press guard, so a denied permission returns without
            // touching IsPressEnabled.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted()) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;
            var mediaFile = await Utils.TakePhotoAsync(false);
            // A null result leaves the shown image and the stored media unchanged.
            if (mediaFile != null)
            {
                _facePhotoMedia = mediaFile;
                // The lambda reads _facePhotoMedia each time a stream is requested, so a later
                // photo replaces the one a redraw would load.
                UploadedImage = ImageSource.FromStream(() => _facePhotoMedia.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }
    }
}
