/*
 * Lets the user pick a country name from a list grouped by first character, with a search box.
 * GetCountryCodeList takes IUserService.GetCountryName and filters it by a case-insensitive
 * substring of En when SearchText is set. It groups the result by FirstCharacter into
 * CountryNameGroup sections and assigns a new bound collection. The list is built on first
 * appearance, again on search and again on clear. Choosing a country pops back to the previous
 * page model with the selected En string.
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
    public class CountryNamePageModel : BasePageModel
    {
        private readonly IUserService _userService;

        /// <summary>
        /// Backing store for CountryNameGroup. It is emptied in place and then replaced with a new
        /// collection on each rebuild.
        /// </summary>
        ObservableCollection<CountryNameGroup> CountryNames = new ObservableCollection<CountryNameGroup>();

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

        public ObservableCollection<CountryNameGroup> CountryNameGroup
        {
            get => CountryNames;
            set
            {
                // The setter compares against the current instance reference. Only a new
                // collection raises a change notification.
                if (Equals(CountryNameGroup, value))
                {
                    return;
                }

                CountryNames = value;
                RaisePropertyChanged(nameof(CountryNameGroup));
            }
        }

        private CountryNameViewModel _selectedCountry;
        public CountryNameViewModel SelectedCountry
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

        public CountryNamePageModel(IUserService userService)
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
                // Unlike the country code page, this first build runs without a loading popup.
                GetCountryCodeList();

                IsFirstLoad = false;
            }
        }

        private async Task SelectCountryAsync()
        {
            // Returns when nothing is selected, including after the selection has been reset to
            // null further down.
            if (SelectedCountry == null)
            {
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            // Only the En value goes back to the previous page model, through FreshMvvm's
            // PopPageModel(data, modal false, animate true).
            await CoreMethods.PopPageModel(SelectedCountry.En, false, true);

            // Cleared because the setter ignores an equal value. Leaving the item selected would
            // stop a repeat choice of the same country from raising a change.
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

            // A null SearchText makes the rebuild below return every country.
            SearchText = null;

            GetCountryCodeList();

            IsPressEnabled = true;
        }

        private async Task SearchCountryAsync()
        {
            // An empty search leaves the current list as it is. Only the clear command brings back
            // the full list after a filter.
            if (string.IsNullOrEmpty(SearchText))
            {
                return;
            }

            GetCountryCodeList();
        }

        private void GetCountryCodeList()
        {
            // The clear goes through the getter, so it empties the collection the view is
            // currently bound to before the new one is assigned.
            CountryNameGroup.Clear();

            List<CountryNameViewModel> countryToSearch;
            if (string.IsNullOrEmpty(SearchText))
            {
                countryToSearch = _userService.GetCountryName();
            }
            else
            {
                // Matching is a substring match on the lowercased En value. For example, "land"
                // matches both "Iceland" and "Poland".
                countryToSearch = _userService.GetCountryName().Where(x => x.En.ToLower().Contains(SearchText.ToLower())).ToList();
            }

            // Sections follow the order in which each FirstCharacter first appears in the service
            // list. No ordering is applied here.
            var sorted = from t in countryToSearch
                         group t by t.FirstCharacter into grouped
                         select grouped;
            List<IGrouping<string, CountryNameViewModel>> list = sorted.ToList();

            ObservableCollection<CountryNameGroup> group = new ObservableCollection<CountryNameGroup>();
            foreach (var item in list)
            {
                group.Add(new CountryNameGroup(item.Key.ToString(), item.ToList()));
            }

            CountryNameGroup = group;
        }
    }
}
