/*
 * Lets the user pick a state to browse cars in, either by tapping a listed state or by typing a
 * search term. On the view's first appearance it loads every state, with its number of cars, from
 * ICarService into States. SearchAsync matches the typed text against the loaded state names and
 * pushes SearchCarPageModel with a SearchStateViewModel. SelectLocationAsync pushes the same page
 * with the tapped StateViewModel. Both navigation paths share the IsPressEnabled guard, so only
 * one push runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.ViewModel.Bookings;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class FilterPageModel : BasePageModel
    {
        private readonly ICarService _carService;
        /// <summary>
        /// The car service is supplied through the constructor and is used only by
        /// GetAvailableStateAsync.
        /// </summary>
        public FilterPageModel(ICarService carService)
        {
            this._carService = carService;
           
            ClearSearchEntryCommand = new Command(async () => await ClearSearchEntryAsync());
            SearchCommand = new Command(async () => await SearchAsync());
            GetAvailableStateCommand = new Command(async () => await GetAvailableStateAsync());
            // The command parameter is cast directly, so any parameter other than a StateViewModel
            // or null throws InvalidCastException when the command runs.
            SelectLocationCommand = new Command(async (selected) => await SelectLocationAsync((StateViewModel)selected));
        }

        #region Property
        public ICommand SearchLocationCommand
        {
            get => searchLocationCommand;
            set
            {
                if (Equals(searchLocationCommand, value))
                {
                    return;
                }
                searchLocationCommand = value;
                RaisePropertyChanged(nameof(SearchLocationCommand));
            }
        }

        public ICommand ClearSearchEntryCommand
        {
            get => clearSearchEntryCommand;
            set
            {
                if (Equals(clearSearchEntryCommand, value))
                {
                    return;
                }
                clearSearchEntryCommand = value;
                RaisePropertyChanged(nameof(ClearSearchEntryCommand));
            }
        }

        public ICommand SearchCommand
        {
            get => searchCommand;
            set
            {
                if (Equals(searchCommand, value))
                {
                    return;
                }
                searchCommand = value;
                RaisePropertyChanged(nameof(SearchCommand));
            }
        }

        public ICommand GetAvailableStateCommand
        {
            get => getAvailableStateCommand;
            set
            {
                if (Equals(getAvailableStateCommand, value))
                {
                    return;
                }
                getAvailableStateCommand = value;
                RaisePropertyChanged(nameof(GetAvailableStateCommand));
            }
        }

        public ICommand SelectLocationCommand
        {
            get => selectLocationCommand;
            set
            {
                if (Equals(selectLocationCommand, value))
                {
                    return;
                }
                selectLocationCommand = value;
                RaisePropertyChanged(nameof(SelectLocationCommand));
            }
        }

        /// <summary>
        /// Bound to the search entry; SearchAsync reads it and ClearSearchEntryAsync resets it to
        /// null.
        /// </summary>
        public string SearchText
        {
            get => searchText;
            set
            {
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                {
                    return;
                }
                searchText = value;
                RaisePropertyChanged(nameof(SearchText));
            }
        }

        /// <summary>
        /// GetAvailableStateAsync replaces this collection wholesale, so the setter's
        /// PropertyChanged tells the view to rebind the whole list.
        /// </summary>
        public ObservableCollection<StateViewModel> States
        {
            get => states;
            set
            {
                if (Equals(States, value))
                {
                    return;
                }
                states = value;
                RaisePropertyChanged(nameof(States));
            }
        }
        #endregion
        ICommand searchLocationCommand;
        ICommand clearSearchEntryCommand;
        ICommand searchCommand;
        ICommand getAvailableStateCommand;
        ICommand selectLocationCommand;
        string searchText;

        /// <summary>
        /// Starts as an empty collection, so States.Clear() on the first load never meets null.
        /// </summary>
        ObservableCollection<StateViewModel> states = new ObservableCollection<StateViewModel>();
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Loading runs only on the first appearance, so returning from SearchCarPageModel
            // keeps the existing list. Execute does not wait for the load, so IsFirstLoad is
            // cleared before the data arrives.
            if (IsFirstLoad)
            {
                GetAvailableStateCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        async Task GetAvailableStateAsync()
        {
            // Clearing first empties the bound list while the service call is pending. The results
            // then arrive as one new collection rather than item by item.
            States.Clear();
            var carStates = await _carService.GetAllStatesCarNumber();
            List<StateViewModel> tempStates = new List<StateViewModel>();
            // Each DTO maps to exactly one StateViewModel, copying the id and name and storing
            // NumberOfCars as AvailableCarCount.
            foreach(StateCarNumberDTO carState in carStates)
            {
                StateViewModel tempState = new StateViewModel();
                tempState.Id = carState.StateId;
                tempState.Name = carState.StateName;
                tempState.AvailableCarCount = carState.NumberOfCars;
                tempStates.Add(tempState);
            }
            States = new ObservableCollection<StateViewModel>(tempStates);
        }

        async Task ClearSearchEntryAsync()
        {
            // Setting null clears the bound entry.
            SearchText = null;
        }

        async Task SearchAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;
            // Null or empty text navigates nowhere, but the press guard is still reset below.
            if(!string.IsNullOrEmpty(SearchText))
            {
                // StateId is the Id of the first loaded state whose name contains the text, with
                // both lower-cased before comparing. For example, "ABC" matches a state named
                // "xabcx". With no match, StateId is null and only SearchText carries the search.
                SearchStateViewModel searchStateViewModel = new SearchStateViewModel
                {
                    SearchText = SearchText,
                    StateId = States.FirstOrDefault(x => x.Name.ToLower().Contains(SearchText.ToLower()))?.Id
                };
                await CoreMethods.PushPageModel<SearchCarPageModel>(searchStateViewModel);
            }
            IsPressEnabled = true;
        }

        async Task SelectLocationAsync(StateViewModel selected)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;
            // Passes the tapped StateViewModel itself, not a SearchStateViewModel, so
            // SearchCarPageModel can receive either of two init data types.
            await CoreMethods.PushPageModel<SearchCarPageModel>(selected);
            IsPressEnabled = true;
        }
    }
}
