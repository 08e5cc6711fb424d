/*
 * Lets a car owner add a new address or edit an existing one, then stores it through the car-owner
 * service. Init picks the mode: an AddressViewModel passed in fills the editable fields and
 * switches to edit, while a bare bool only sets IsOwner. On first appearance the state list is
 * fetched from the shared service, and both the state picker and the saved state id depend on that
 * list. SaveCommand validates the fields, turns the joined address text into coordinates, sends an
 * update or an add, adjusts the stored default address and pops the page. IsPressEnabled is
 * checked and cleared around the state popup so that a second tap is ignored while it is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.CarAvailability
{
    public class AddAddressPageModel : BasePageModel
    {
        private readonly ISharedService _sharedService;
        private readonly ICarOwnerService _carOwnerService;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;
        /// <summary>
        /// Turns the typed address into latitude and longitude in SaveAsync, before anything is
        /// sent to the car-owner service.
        /// </summary>
        private readonly IGoogleMapsApiService _googleMapsApiService;

        //commands
        private ICommand saveCommand;
        private ICommand selectStateCommand;
        //attributes
        private bool isEdit;
        /// <summary>
        /// The address being edited; when it is non-null SaveAsync takes the update path and reads
        /// its Id and IsDefaultAddress.
        /// </summary>
        private AddressViewModel address;
        private string address1;
        private string address2;
        private int cityId;
        private string city;
        /// <summary>
        /// Null means no post code, which IsValidate rejects.
        /// </summary>
        private int? postCode;
        private string state;
        private bool isDefault;
        private string addressError;
        /// <summary>
        /// Zero means no state has been resolved yet; IsValidate requires a positive id.
        /// </summary>
        private int selectedStateId;
        private bool isOwner;
        /// <summary>
        /// Starts as the add title, and Init replaces it with the edit title when an address is
        /// passed in.
        /// </summary>
        private string titleText = AppResources.AddNewAddress;

        /// <summary>
        /// Starts empty rather than null, so the Count checks work before the states are loaded.
        /// </summary>
        private List<StateDTO> states = new List<StateDTO>();
        public AddAddressPageModel(
            ICarOwnerService carOwnerService,
            ISharedService sharedService,
            ISecurityTokenDataStore securityTokenDataStore,
            IGoogleMapsApiService googleMapsApiService)
        {
            _carOwnerService = carOwnerService;
            _sharedService = sharedService;
            _securityTokenDataStore = securityTokenDataStore;
            _googleMapsApiService = googleMapsApiService;
            //commands
            SaveCommand = new Command(async () => await SaveAsync());
            SelectStateCommand = new Command(async () => await SelectStateAsync());
        }
        #region NAVIGATION AND COMMAND METHODS
        /// <summary>
        /// Builds one selection per state name and shows the list popup with the current State
        /// passed along, then maps the chosen name back to its state id by exact name match.
        /// </summary>
        async Task SelectStateAsync()
        {
            if (!IsPressEnabled)
                return;
            // Before the first appearance has loaded the states there is nothing to pick, so it
            // returns before IsPressEnabled is cleared.
            if (States.Count <= 0)
                return;
            IsPressEnabled = false;
            var selections = new List<SelectionModel>();
            foreach (var s in States)
            {
                selections.Add(new SelectionModel()
                {
                    Value = s.Name
                });
            }
            var selected = await PopupUtils.ShowSelectListPopupAsync(selections, AppResources.State, State);
            // A null or empty result means no choice was made, so the previous State and
            // SelectedStateId are kept.
            if (!string.IsNullOrEmpty(selected))
            {
                State = selected;
                SelectedStateId = States.FirstOrDefault(x => x.Name == selected).Id;
            }
            IsPressEnabled = true;

        }
        #endregion
        #region METHODS
        public override void Init(object initData)
        {
            base.Init(initData);
            // The as-cast yields null for any other type, including a boxed bool, so the edit
            // block runs only for an AddressViewModel.
            var addressInput = initData as AddressViewModel;
            if (addressInput != null)
            {
                IsEdit = true;
                Address = addressInput;
                Address1 = addressInput.Address1;
                Address2 = addressInput.Address2;
                State = addressInput.StateName;
                City = addressInput.CityName;
                CityId = addressInput.CityId;
                // The state id is not copied here; it is resolved from StateName once the states
                // have been loaded.
                PostCode = addressInput.PostCode;
                IsDefault = addressInput.IsDefaultAddress;
                TitleText = AppResources.EditAddress;
                IsOwner = addressInput.IsOwner;
            }
            // Matches only a boxed bool, so this and the edit branch never both run; passing true
            // opens an empty add form with IsOwner set.
            if (initData is bool isOwner)
            {
                IsOwner = isOwner;
            }
        }

        /// <summary>
        /// Fetches the states only while the list is still empty, so later appearances reuse it,
        /// but an empty result from the service causes another fetch on the next appearance.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (States.Count == 0)
            {
                States = await _sharedService.GetAllStates();
                if (!string.IsNullOrEmpty(State))
                {
                    // Runs only on the first appearance, after States is loaded, so an edited
                    // address gets its state id from its StateName. If that name is missing from
                    // the list, the id stays 0 and IsValidate asks for the state.
                    SelectedStateId = States.FirstOrDefault(x => x.Name == State)?.Id ?? 0;
                }
            }
        }
        /// <summary>
        /// Address1, Address2 and City must be non-empty, PostCode must have a value and the state
        /// id must be positive; both failure branches set the same required-field message.
        /// </summary>
        private bool IsValidate()
        {
            if (string.IsNullOrEmpty(Address1) || string.IsNullOrEmpty(Address2) || string.IsNullOrEmpty(City) || !PostCode.HasValue)
            {
                AddressError = AppResources.FillinRequiredField;
                return false;
            }
            if (SelectedStateId <= 0)
            {
                AddressError = AppResources.FillinRequiredField;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Runs in order: validate, build a LocationDTO, geocode it, save it through the service,
        /// update the stored default, then close the page; any early return leaves the page open.
        /// </summary>
        private async Task SaveAsync()
        {
            if (!IsValidate())
                return;
            try
            {
                var loc = new LocationDTO();

                // A non-null Address selects the update path, which also carries the existing Id.
                if (Address != null)
                {
                    loc.Id = Address.Id.Value;
                    loc.AddressOne = Address1;
                    loc.AddressTwo = Address2;
                    loc.Address = loc.AddressOne + " " + loc.AddressTwo;
                    loc.CityName = City;
                    loc.StateId = SelectedStateId;
                    loc.PostalCode = PostCode;

                    // The update path joins the parts with spaces while the add path uses commas:
                    // with Address1 "A", Address2 "B", post code 1234, City "C" and State "S" this
                    // gives "A B 1234 C S", and the add path gives "A B,1234,C,S".
                    var fullAddress = loc.Address + " " + loc.PostalCode + " " + loc.CityName + " " + State;

                    var location = await _googleMapsApiService.GetCoordinateFromAddress(fullAddress);
                    // A null result means no coordinates were found, so a failure popup is shown
                    // and nothing is sent to the service.
                    if(location != null)
                    {
                        loc.Longitude = location.lng;
                        loc.Latitude = location.lat;
                    }
                    else
                    {
                        await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Fail, AppResources.PleaseAddValidAddress, "Ok", true);
                        return;
                    }

                    var response = await _carOwnerService.UpdateCarOwnerLocation(loc);
                    // A zero response is taken as a failed update; the page stays open and the
                    // stored default is left as it was.
                    if (response == default(int))
                        return;
                    
                    // On update the stored default follows the checkbox, and unticking it removes
                    // the saved default only when this address was the default one.
                    if (IsDefault)
                        await _securityTokenDataStore.SaveCarOwnerDefaultAddress(response);
                    else if (Address.IsDefaultAddress)
                        await _securityTokenDataStore.DeleteDefaultAddressAsync();
                }
                else
                {
                    loc.AddressOne = Address1;
                    loc.AddressTwo = Address2;
                    loc.Address = loc.AddressOne + " " + loc.AddressTwo;
                    loc.CityName = City;
                    loc.StateId = SelectedStateId;
                    loc.PostalCode = PostCode;

                    // The state name, not its id, is put into the text sent for geocoding.
                    var fullAddress = loc.Address + "," + loc.PostalCode + "," + loc.CityName + "," + State;
                    
                    var location = await _googleMapsApiService.GetCoordinateFromAddress(fullAddress);

                    // As on the update path, without coordinates the add is never sent.
                    if (location != null)
                    {
                        loc.Longitude = location.lng;
                        loc.Latitude = location.lat;
                    }
                    else
                    {
                        await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Fail, AppResources.PleaseAddValidAddress, "Ok", true);
                        return;
                    }

                    var response = await _carOwnerService.AddCarOwnerLocation(loc);
                    // On add the default is only saved when the service returns a positive id; an
                    // existing stored default is never cleared here, and the page stays open when
                    // the add returned 0.
                    if (response == default(int))
                        return;
                    if (IsDefault && response > 0)
                        await _securityTokenDataStore.SaveCarOwnerDefaultAddress(response);
                }

                // Reached only after a successful save; FreshMvvm pops the page as non-modal with
                // animation.
                await CoreMethods.PopPageModel(false, true);
            }
            catch (Exception)
            {
                // Any exception from geocoding, the service calls or the token store ends here
                // with the same invalid-address popup, and the page stays open.
                await PopupUtils.ShowResultPopupAsync(PopupType.Fail, AppResources.Fail, AppResources.PleaseAddValidAddress, "Ok", true);
            }
        }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Every property setter below returns early on an equal value, so RaisePropertyChanged
        /// fires only on a real change.
        /// </summary>
        public ICommand SaveCommand
        {
            get => saveCommand;
            set
            {
                if (Equals(saveCommand, value))
                    return;
                saveCommand = value;
                RaisePropertyChanged(nameof(SaveCommand));
            }
        }
        public ICommand SelectStateCommand
        {
            get => selectStateCommand;
            set
            {
                if (Equals(selectStateCommand, value))
                    return;
                selectStateCommand = value;
                RaisePropertyChanged(nameof(SelectStateCommand));
            }
        }
        public bool IsEdit
        {
            get => isEdit;
            set
            {
                if (isEdit == value)
                    return;
                isEdit = value;
                RaisePropertyChanged(nameof(IsEdit));
            }
        }
        public AddressViewModel Address
        {
            get => address;
            set
            {
                if (Equals(address, value))
                    return;
                address = value;
                RaisePropertyChanged(nameof(Address));
            }
        }
        public string Address1
        {
            get => address1;
            set
            {
                if (string.Equals(address1, value))
                    return;
                address1 = value;
                RaisePropertyChanged(nameof(Address1));
            }
        }
        public string Address2
        {
            get => address2;
            set
            {
                if (string.Equals(address2, value))
                    return;
                address2 = value;
                RaisePropertyChanged(nameof(Address2));
            }
        }
        public int CityId
        {
            get => cityId;
            set
            {
                if (cityId == value)
                    return;
                cityId = value;
                RaisePropertyChanged(nameof(CityId));
            }
        }
        public string City
        {
            get => city;
            set
            {
                if (string.Equals(city, value))
                    return;
                city = value;
                RaisePropertyChanged(nameof(City));
            }
        }
        public int? PostCode
        {
            get => postCode;
            set
            {
                // Compares through the PostCode getter, which returns the field, so a null-to-null
                // or equal-value assignment raises nothing.
                if (Nullable.Equals(PostCode, value))
                    return;
                postCode = value;
                RaisePropertyChanged(nameof(PostCode));
            }
        }
        public string State
        {
            get => state;
            set
            {
                if (string.Equals(state, value))
                    return;
                state = value;
                RaisePropertyChanged(nameof(State));
            }
        }
        public bool IsDefault
        {
            get => isDefault;
            set
            {
                if (isDefault == value)
                    return;
                isDefault = value;
                RaisePropertyChanged(nameof(IsDefault));
            }
        }
        public string AddressError
        {
            get => addressError;
            set
            {
                if (string.Equals(addressError, value))
                    return;
                addressError = value;
                RaisePropertyChanged(nameof(AddressError));
            }
        }
        public string TitleText
        {
            get => titleText;
            set
            {
                if (string.Equals(titleText, value))
                    return;
                titleText = value;
                RaisePropertyChanged(nameof(TitleText));
            }
        }

        /// <summary>
        /// Equals on two lists compares references, so assigning a new list always raises a change,
        /// even when its contents are the same.
        /// </summary>
        public List<StateDTO> States
        {
            get => states;
            set
            {
                if (Equals(States, value))
                    return;
                states = value;
                RaisePropertyChanged(nameof(States));
            }
        }

        /// <summary>
        /// Set both by the state picker and by ViewIsAppearing when an edited address is loaded,
        /// and sent as StateId on save.
        /// </summary>
        public int SelectedStateId
        {
            get => selectedStateId;
            set
            {
                if (selectedStateId == value)
                    return;
                selectedStateId = value;
                RaisePropertyChanged(nameof(SelectedStateId));
            }
        }

        /// <summary>
        /// Filled by either branch of Init, from the edited address or from a boxed bool.
        /// </summary>
        public bool IsOwner
        {
            get => isOwner;
            set
            {
                if (isOwner == value)
                    return;
                isOwner = value;
                RaisePropertyChanged(nameof(IsOwner));
            }
        }
        #endregion
    }
}
