/*
 * Backs a list of the car owner's saved locations that is used both to pick an address and to open
 * one for editing. Every time the view appears it reloads the locations from ICarOwnerService and
 * flags the one matching the stored default id. Outside edit mode, a tap pops back with that
 * AddressViewModel, which AddWeekdayPageModel.ReverseInit reads. In edit mode, a tap pushes
 * AddAddressPageModel with it instead. IsOwner comes from a bool init value and is passed on to
 * the add and edit pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.CarAvailability
{
    public class AddressListPageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;
        private readonly ISecurityTokenDataStore _securityTokenDataStore;
        public ICommand LoadAddressListCommand { get; set; }
        public ICommand OpenEditCommand { get; set; }
        public ICommand AddNewAddressCommand { get; set; }
        public ICommand SelectAddressCommand { get; set; }

        private ObservableCollection<AddressViewModel> addresses = new ObservableCollection<AddressViewModel>();
        public ObservableCollection<AddressViewModel> Addresses
        {
            get { return addresses; }
            set
            {
                if (Equals(Addresses, value))
                {
                    return;
                }
                addresses = value;
                RaisePropertyChanged(nameof(Addresses));
            }
        }

        /// <summary>
        /// Item bound to the list's selection; SelectAddressAsync acts on it and then resets it to
        /// null.
        /// </summary>
        private AddressViewModel selectedAddress;
        public AddressViewModel SelectedAddress
        {
            get { return selectedAddress; }
            set
            {
                if (Equals(selectedAddress, value))
                {
                    return;
                }
                selectedAddress = value;
                RaisePropertyChanged(nameof(SelectedAddress));
            }
        }
        /// <summary>
        /// Set only from a bool init value. A new address gets it as init data, and an edited
        /// address gets it on the AddressViewModel itself.
        /// </summary>
        private bool isOwner;

        public bool IsOwner
        {
            get { return isOwner; }
            set
            {
                if (isOwner == value)
                    return;
                isOwner = value;
                RaisePropertyChanged(nameof(IsOwner));
            }
        }

        /// <summary>
        /// When true, taps open the address for editing instead of returning it; OpenEditCommand
        /// toggles it.
        /// </summary>
        private bool isEdit;

        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                if (isEdit == value)
                    return;
                isEdit = value;
                RaisePropertyChanged(nameof(IsEdit));
            }
        }

        /// <summary>
        /// Starts true so the list shows as refreshing before the first load finishes.
        /// </summary>
        private bool isRefreshing = true;

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing == value)
                    return;
                isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        public AddressListPageModel(ICarOwnerService carOwnerService, ISecurityTokenDataStore securityTokenDataStore)
        {
            _carOwnerService = carOwnerService;
            _securityTokenDataStore = securityTokenDataStore;

            LoadAddressListCommand = new Command(async () =>
            {
                await LoadAddressListAsync();
            });

            OpenEditCommand = new Command(async () =>
            {
                await OpenEditAsync();
            });

            SelectAddressCommand = new Command(async () =>
            {
                await SelectAddressAsync();
            });

            AddNewAddressCommand = new Command(async () =>
            {
                await AddNewAddressAsync();
            });
        }
        public override void Init(object initData)
        {
            base.Init(initData);
            // Non-bool init data leaves IsOwner false.
            if (initData is bool)
            {
                var isOwner = (bool)initData;
                IsOwner = isOwner;
            }
        }
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Reloads on every appearance, so returning from the add or edit page shows the
            // current list.
            LoadAddressListCommand.Execute(null);
        }

        private async Task AddNewAddressAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            // The IsOwner bool itself is the init data here, unlike editing, where it travels on
            // the AddressViewModel.
            await CoreMethods.PushPageModel<AddAddressPageModel>(IsOwner,false,true);
            IsPressEnabled = true;
        }

        private async Task SelectAddressAsync()
        {
            // A null selection, including the reset at the end of this method, does nothing.
            if (SelectedAddress == null)
            {
                return;
            }
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            if (IsEdit)
            {
                SelectedAddress.IsOwner = IsOwner;
                await CoreMethods.PushPageModel<AddAddressPageModel>(SelectedAddress,false,true);
            }
            else
            {
                await CoreMethods.PopPageModel(SelectedAddress,false,true);
            }
            IsPressEnabled = true;
            // Because the setter ignores an equal value, resetting to null lets a second tap on
            // the same address register again.
            SelectedAddress = null;
        }
        private async Task OpenEditAsync()
        {
            IsEdit = !IsEdit;
        }
        /// <summary>
        /// Empties the list at once, awaits the locations and then the default id, and swaps in a
        /// new collection built from them.
        /// </summary>
        private async Task LoadAddressListAsync()
        {
            Addresses.Clear();
            IsRefreshing = true;
            List<LocationDTO> addresses = await _carOwnerService.GetCarOwnerLocation();
            int defaultAddress = await _securityTokenDataStore.GetCarOwnerDefaultAddress();
            List<AddressViewModel> addressViewModels = new List<AddressViewModel>();
            foreach(LocationDTO address in addresses)
            {
                // A missing CityId becomes 0; the other fields are copied as received.
                AddressViewModel addressViewModel = new AddressViewModel()
                {
                    Id = address.Id,
                    Address1 = address.AddressOne,
                    Address2 = address.AddressTwo,
                    FullAddress = address.Address,
                    Latitude = address.Latitude,
                    Longitude = address.Longitude,
                    PostCode = address.PostalCode,
                    CityId = address.CityId ?? 0,
                    CityName = address.CityName,
                    StateId= address.StateId,
                    StateName = address.StateName
                };
                // Only a location whose id equals the stored default id is flagged.
                if(address.Id == defaultAddress)
                {
                    addressViewModel.IsDefaultAddress = true;
                }
                addressViewModels.Add(addressViewModel);
            }
            // Replacing the collection raises one change for Addresses, so the view rebinds to the
            // full list in a single step.
            Addresses = new ObservableCollection<AddressViewModel>(addressViewModels);
            IsRefreshing = false;
        }
    }
}
