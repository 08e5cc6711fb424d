/*
 * Lets the user pick a country dialing code from a list grouped by first character, with a name
 * search. GetCountryCodeList builds that list from IUserService. It filters by a case-insensitive
 * substring of CountryName when SearchText is set, groups the result by FirstCharacter into
 * CountryGroup sections, and replaces the bound collection. Init reads a mode string: "Personal"
 * or "Alternative" makes SelectCountryAsync pop back with a CountryViewModel that carries the code
 * and the matching flag. Any other init data makes it pop back with only the code string. The
 * clear and select commands share the IsPressEnabled guard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.User;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class CountryCodePageModel : BasePageModel
    {
        private readonly IUserService _userService;

        /// <summary>
        /// Backing store for the CountryGroup property. GetCountryCodeList clears this instance and
        /// then swaps a new collection in through the property.
        /// </summary>
        ObservableCollection<CountryGroup> CountryGroups = new ObservableCollection<CountryGroup>();

        private ICommand _searchCountryCommand;
        public ICommand SearchCountryCommand
        {
            get => _searchCountryCommand;
            set
            {
                if (Equals(_searchCountryCommand, value))
                {
                    return;
                }

                _searchCountryCommand = value;
                RaisePropertyChanged(nameof(SearchCountryCommand));
            }
        }

        private ICommand _clearSearchEntryCommand;
        public ICommand ClearSearchEntryCommand
        {
            get => _clearSearchEntryCommand;
            set
            {
                if (Equals(_clearSearchEntryCommand, value))
                {
                    return;
                }

                _clearSearchEntryCommand = value;
                RaisePropertyChanged(nameof(ClearSearchEntryCommand));
            }
        }

        private ICommand _selectCountryCommand;
        public ICommand SelectCountryCommand
        {
            get => _selectCountryCommand;
            set
            {
                if (Equals(_selectCountryCommand, value))
                {
                    return;
                }

                _selectCountryCommand = value;
                RaisePropertyChanged(nameof(SelectCountryCommand));
            }
        }

        public ObservableCollection<CountryGroup> CountryGroup
        {
            get => CountryGroups;
            set
            {
                // Compares against the current collection reference, so assigning the same
                // instance raises no change notification.
                if (Equals(CountryGroup, value))
                {
                    return;
                }

                CountryGroups = value;
                RaisePropertyChanged(nameof(CountryGroup));
            }
        }

        private CountryViewModel _selectedCountry;
        public CountryViewModel SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                if (Equals(_selectedCountry, value))
                {
                    return;
                }

                _selectedCountry = value;
                RaisePropertyChanged(nameof(SelectedCountry));
            }
        }

        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchText = value;
                RaisePropertyChanged(nameof(SearchText));
            }
        } 

        /// <summary>
        /// Set only by Init. Together with IsAlternative it decides the shape of the result popped
        /// back in SelectCountryAsync, and Personal is checked first.
        /// </summary>
        private bool _isPersonal;
        public bool IsPersonal
        {
            get => _isPersonal;
            set
            {
                if (_isPersonal == value)
                {
                    return;
                }

                _isPersonal = value;
                RaisePropertyChanged(nameof(IsPersonal));
            }
        }

        private bool _isAlternative;
        public bool IsAlternative
        {
            get => _isAlternative;
            set
            {
                if (_isAlternative == value)
                {
                    return;
                }

                _isAlternative = value;
                RaisePropertyChanged(nameof(IsAlternative));
            }
        }

        public CountryCodePageModel(IUserService userService)
        {
            _userService = userService;

            SearchCountryCommand = new Command(async () => await SearchCountryAsync());
            ClearSearchEntryCommand = new Command(async () => await ClearSearchEntryAsync());
            SelectCountryCommand = new Command(async () => await SelectCountryAsync());
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                // The list is built synchronously between the two awaits, so the loading popup
                // stays up for the whole build.
                await PopupUtils.ShowLoadingPopupAsync("Loading");

                GetCountryCodeList();

                await PopupUtils.HideLoadingPopupAsync();

                IsFirstLoad = false;
            }
        }

        public override async void Init(object initData)
        {
            base.Init(initData);

            // A string other than "Personal" or "Alternative", or data that is not a string,
            // leaves both flags false. The page then returns the plain code string.
            if (initData != null && initData is string)
            {
                var type = initData as string;
                if (type == "Personal")
                {
                    IsPersonal = true;
                }
                else if (type == "Alternative")
                {
                    IsAlternative = true;
                }
            }
        }

        private async Task SelectCountryAsync()
        {
            // Returns when no country is selected, including after SelectedCountry has been reset
            // to null further down.
            if(SelectedCountry == null)
            {
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            // A fresh CountryViewModel is sent back with only CountryCode copied. Its flag tells
            // the previous page which number the code belongs to.
            CountryViewModel vm = new CountryViewModel();
            vm.CountryCode = SelectedCountry.CountryCode;

            if (IsPersonal)
            {
                vm.IsPersonal = IsPersonal;
                // FreshMvvm's PopPageModel(data, modal, animate) passes vm to the previous page
                // model and closes this page as a non-modal, animated pop.
                await CoreMethods.PopPageModel(vm, false, true);
            }
            else if (IsAlternative)
            {
                vm.IsAlternative = IsAlternative;
                await CoreMethods.PopPageModel(vm, false, true);
            }
            else
            {
                await CoreMethods.PopPageModel(SelectedCountry.CountryCode, false, true);
            }

            // Resetting the selection matters because the setter ignores an equal value. A
            // still-selected item would raise no change if chosen again.
            SelectedCountry = null;

            IsPressEnabled = true;
        }

        private async Task ClearSearchEntryAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            // With SearchText null, GetCountryCodeList takes its unfiltered branch and the full
            // list comes back.
            SearchText = null;

            GetCountryCodeList();

            IsPressEnabled = true;
        }

        private async Task SearchCountryAsync()
        {
            // An empty search does nothing, so any earlier filtered list stays on screen until the
            // clear command runs.
            if (string.IsNullOrEmpty(SearchText))
            {
                return;
            }

            GetCountryCodeList();
        }

        private void GetCountryCodeList()
        {
            CountryGroups.Clear();

            List<CountryViewModel> countryToSearch;
            if (string.IsNullOrEmpty(SearchText))
            {
                countryToSearch = _userService.GetCountryCodeList();
            }
            else
            {
                // The match is a substring match anywhere in the name, ignoring case. For example,
                // "ma" matches both "Malaysia" and "Germany".
                countryToSearch = _userService.GetCountryCodeList().Where(x => x.CountryName.ToLower().Contains(SearchText.ToLower())).ToList();
            }

            // No sorting happens here. GroupBy keeps sections in the order each FirstCharacter
            // first appears in the service's list, and keeps countries in list order within a
            // section.
            var sorted = from t in countryToSearch
                         group t by t.FirstCharacter into grouped
                         select grouped;
            List<IGrouping<string, CountryViewModel>> list = sorted.ToList();

            ObservableCollection<CountryGroup> group = new ObservableCollection<CountryGroup>();
            foreach (var item in list)
            {
                group.Add(new CountryGroup(item.Key.ToString(), item.ToList()));
            }

            // Assigning a new instance fails the reference check in the setter, so a change
            // notification is raised and the view rebinds to the rebuilt groups.
            CountryGroup = group;
        }
    }
}
