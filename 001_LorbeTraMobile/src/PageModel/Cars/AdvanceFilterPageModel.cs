/*
 * Backs an advanced car filter screen that edits a set of filter values and hands them back to the
 * previous page model. Init copies the brands, car types and any earlier filter from an
 * AdvanceFilterViewModel into bindable properties. The six commands built in the constructor
 * toggle or reset those properties, and the filter command packs them into a new
 * FilterCarViewModel that is passed back when the page is popped. Each of those command bodies
 * checks the shared IsPressEnabled flag, clears it while it runs and sets it again at the end, so
 * a tap that arrives mid-run returns at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Resources.Language;

namespace LorbeTra.Mobile.PageModel.Cars
{
    /// <summary>
    /// Every bindable property below follows one pattern: the setter returns early when the new
    /// value equals the stored one, and otherwise stores it and raises change notification with the
    /// property name as a string literal. That literal has to match the property name exactly, or
    /// bound views are never told about the change.
    /// </summary>
    public class AdvanceFilterPageModel : BasePageModel
    {
        public ICommand FilterCommand
        {
            get => filterCommand;
            set
            {
                // Commands are compared with object Equals, so assigning the same command instance
                // again raises no notification.
                if (Equals(filterCommand, value))
                    return;

                filterCommand = value;
                RaisePropertyChanged("FilterCommand");
            }
        }

        public ICommand GetCarsTypeCommand
        {
            get => getCarsTypeCommand;
            set
            {
                if (Equals(getCarsTypeCommand, value))
                    return;

                getCarsTypeCommand = value;
                RaisePropertyChanged("GetCarsTypeCommand");
            }
        }

        public ICommand SelectCarTypesCommand
        {
            get => selectCarTypesCommand;
            set
            {
                if (Equals(selectCarTypesCommand, value))
                    return;

                selectCarTypesCommand = value;
                RaisePropertyChanged("SelectCarTypesCommand");
            }
        }

        public ICommand SelectManualCommand
        {
            get => selectManualCommand;
            set
            {
                if (Equals(selectManualCommand, value))
                    return;

                selectManualCommand = value;
                RaisePropertyChanged("SelectManualCommand");
            }
        }

        public ICommand SelectAutoCommand
        {
            get => selectAutoCommand;
            set
            {
                if (Equals(selectAutoCommand, value))
                    return;

                selectAutoCommand = value;
                RaisePropertyChanged("SelectAutoCommand");
            }
        }

        public ICommand ResetFilterCommand
        {
            get => resetFilterCommand;
            set
            {
                if (Equals(resetFilterCommand, value))
                    return;

                resetFilterCommand = value;
                RaisePropertyChanged("ResetFilterCommand");
            }
        }

        public ICommand OpenCarBrandCommand
        {
            get => openCarBrandCommand;
            set
            {
                if (Equals(openCarBrandCommand, value))
                    return;

                openCarBrandCommand = value;
                RaisePropertyChanged("OpenCarBrandCommand");
            }
        }

        public ICommand GetCarBrandCommand
        {
            get => getCarBrandCommand;
            set
            {
                if (Equals(getCarBrandCommand, value))
                    return;

                getCarBrandCommand = value;
                RaisePropertyChanged("GetCarBrandCommand");
            }
        }

        /// <summary>
        /// The filter flags are filled from the caller's filter in Init, cleared by the reset
        /// command and copied one by one into the result in FilterAsync.
        /// </summary>
        public bool LorbetraPlusOnly
        {
            get => lorbetraPlusOnly;
            set
            {
                if (lorbetraPlusOnly == value)
                    return;

                lorbetraPlusOnly = value;
                RaisePropertyChanged("LorbetraPlusOnly");
            }
        }

        public bool InstantOnly
        {
            get => instantOnly;
            set
            {
                if (instantOnly == value)
                    return;

                instantOnly = value;
                RaisePropertyChanged("InstantOnly");
            }
        }

        public bool NewOnly
        {
            get => newOnly;
            set
            {
                if (newOnly == value)
                    return;

                newOnly = value;
                RaisePropertyChanged("NewOnly");
            }
        }

        public bool RushOnly
        {
            get => rushOnly;
            set
            {
                if (rushOnly == value)
                    return;

                rushOnly = value;
                RaisePropertyChanged("RushOnly");
            }
        }

        /// <summary>
        /// PerHourOnly is the one flag that starts true on a fresh page (see its backing field),
        /// but the reset command sets it to false.
        /// </summary>
        public bool PerHourOnly
        {
            get => perHourOnly;
            set
            {
                if (perHourOnly == value)
                    return;

                perHourOnly = value;
                RaisePropertyChanged("PerHourOnly");
            }
        }

        public bool PerDayOnly
        {
            get => perDayOnly;
            set
            {
                if (perDayOnly == value)
                    return;

                perDayOnly = value;
                RaisePropertyChanged("PerDayOnly");
            }
        }

        public bool LongTermBookingOnly
        {
            get => longTermBookingOnly;
            set
            {
                if (longTermBookingOnly == value)
                    return;

                longTermBookingOnly = value;
                RaisePropertyChanged("LongTermBookingOnly");
            }
        }

        /// <summary>
        /// The price bounds start at 0 and 500 and are stored as given; nothing in this class
        /// compares MinPrice with MaxPrice.
        /// </summary>
        public int MinPrice
        {
            get => minPrice;
            set
            {
                if (minPrice == value)
                    return;

                minPrice = value;
                RaisePropertyChanged("MinPrice");
            }
        }

        public int MaxPrice
        {
            get => maxPrice;
            set
            {
                if (maxPrice == value)
                    return;

                maxPrice = value;
                RaisePropertyChanged("MaxPrice");
            }
        }

        /// <summary>
        /// The select commands keep IsManual and IsAuto from both being true at once. Both being
        /// false is allowed, and that is the state a reset leaves.
        /// </summary>
        public bool IsManual
        {
            get => isManual;
            set
            {
                if (isManual == value)
                    return;

                isManual = value;
                RaisePropertyChanged("IsManual");
            }
        }

        public bool IsAuto
        {
            get => isAuto;
            set
            {
                if (isAuto == value)
                    return;

                isAuto = value;
                RaisePropertyChanged("IsAuto");
            }
        }

        /// <summary>
        /// The comparison is ordinal and treats two nulls as equal, so clearing an already empty
        /// brand raises no notification.
        /// </summary>
        public string SelectedBrand
        {
            get => selectedBrand;
            set
            {
                if (string.Equals(selectedBrand, value, StringComparison.Ordinal))
                    return;

                selectedBrand = value;
                RaisePropertyChanged("SelectedBrand");
            }
        }

        public ObservableCollection<CarTypeViewModel> CarTypes
        {
            get => carTypes;
            set
            {
                if (Equals(carTypes, value))
                    return;

                carTypes = value;
                RaisePropertyChanged("CarTypes");
            }
        }

        /// <summary>
        /// Brands feeds the choices shown by the brand popup in OpenCarBrandAsync.
        /// </summary>
        public ObservableCollection<string> Brands
        {
            get => brands;
            set
            {
                if (Equals(brands, value))
                    return;

                brands = value;
                RaisePropertyChanged("Brands");
            }
        }

        /// <summary>
        /// Replacing this collection raises a property notification, while the toggle and reset
        /// commands change it in place and rely on the collection's own change events instead.
        /// </summary>
        public ObservableCollection<CarTypeViewModel> SelectedCarTypes
        {
            get => selectedCarTypes;
            set
            {
                if (Equals(selectedCarTypes, value))
                    return;

                selectedCarTypes = value;
                RaisePropertyChanged("SelectedCarTypes");
            }
        }

        private ICommand filterCommand;
        private ICommand getCarsTypeCommand;
        private ICommand selectCarTypesCommand;
        private ICommand selectManualCommand;
        private ICommand selectAutoCommand;
        private ICommand resetFilterCommand;
        private ICommand openCarBrandCommand;
        private ICommand getCarBrandCommand;

        private bool lorbetraPlusOnly;
        private bool instantOnly;
        private bool newOnly;
        private bool rushOnly;
        /// <summary>
        /// Defaults to true, so a page opened without a previous filter starts with per-hour
        /// pricing selected.
        /// </summary>
        private bool perHourOnly = true;
        private bool perDayOnly;
        private bool longTermBookingOnly;
        private int minPrice;
        private int maxPrice = 500;
        private bool isManual;
        private bool isAuto;
        private string selectedBrand;
        /// <summary>
        /// The collections start empty rather than null, so the brand popup, the reset command and
        /// car type toggles can run even if Init never receives usable data.
        /// </summary>
        private ObservableCollection<CarTypeViewModel> carTypes = new ObservableCollection<CarTypeViewModel>();
        private ObservableCollection<string> brands = new ObservableCollection<string>();
        private ObservableCollection<CarTypeViewModel> selectedCarTypes = new ObservableCollection<CarTypeViewModel>();

        private AdvanceFilterViewModel _vm;

        public AdvanceFilterPageModel()
        {
            this.FilterCommand = new Command(async () => await FilterAsync());
            this.SelectManualCommand = new Command(async () => await SelectManualAsync());
            this.SelectAutoCommand = new Command(async () => await SelectAutoAsync());
            this.ResetFilterCommand = new Command(async () => await ResetFilterAsync());
            this.OpenCarBrandCommand = new Command(async () => await OpenCarBrandAsync());
            // The command parameter is cast straight to CarTypeViewModel (normally the tapped
            // item), so any parameter of another type throws InvalidCastException.
            this.SelectCarTypesCommand = new Command<object>(async (selected) => await SelectCarTypesAsync((CarTypeViewModel)selected));
        }

        /// <summary>
        /// Any initData that is not an AdvanceFilterViewModel leaves every property at its field
        /// default. The new collections copy only references, so the CarTypeViewModel objects are
        /// shared with the caller, and setting IsSelected on them here is visible through the
        /// caller's list too.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is AdvanceFilterViewModel viewModel)
            {
                _vm = viewModel;

                this.Brands = new ObservableCollection<string>(viewModel.Brands);
                this.CarTypes = new ObservableCollection<CarTypeViewModel>(viewModel.CarTypes);
                // Without an earlier filter the defaults stay in place, for example PerHourOnly
                // true and MaxPrice 500.
                if (viewModel.FilterCarViewModel != null)
                {
                    this.MinPrice = viewModel.FilterCarViewModel.MinPrice;
                    this.MaxPrice = viewModel.FilterCarViewModel.MaxPrice;
                    this.IsManual = viewModel.FilterCarViewModel.IsManual;
                    this.IsAuto = viewModel.FilterCarViewModel.IsAuto;
                    this.NewOnly = viewModel.FilterCarViewModel.NewOnly;
                    this.RushOnly = viewModel.FilterCarViewModel.RushOnly;
                    this.InstantOnly = viewModel.FilterCarViewModel.InstantOnly;
                    this.LorbetraPlusOnly = viewModel.FilterCarViewModel.LorbetraPlusOnly;
                    this.LongTermBookingOnly = viewModel.FilterCarViewModel.LongTermBookingOnly;
                    this.PerHourOnly = viewModel.FilterCarViewModel.PerHourOnly;
                    this.PerDayOnly = viewModel.FilterCarViewModel.PerDayOnly;
                    // A copy, so toggling or resetting car types here leaves the caller's filter
                    // as it is until Filter is pressed.
                    this.SelectedCarTypes = new ObservableCollection<CarTypeViewModel>(viewModel.FilterCarViewModel.SelectedCarTypes);
                    this.SelectedBrand = viewModel.FilterCarViewModel.SelectedBrand;
                }
            }
        }

        /// <summary>
        /// Wraps each brand in a SelectionModel with only Value set and shows them in a
        /// single-choice popup titled with the ChooseOne resource.
        /// </summary>
        private async Task OpenCarBrandAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            
            List<SelectionModel> selections = new List<SelectionModel>();
            foreach (var brand in Brands)
            {
                var select = new SelectionModel();
                select.Value = brand;
                selections.Add(select);
            }

            var result = await PopupUtils.ShowSelectListPopupAsync(selections, AppResources.ChooseOne, null);

            // A null or empty result keeps the previous brand, so the popup can only pick a brand.
            // Only the reset command sets it back to null.
            if (!string.IsNullOrEmpty(result))
            {
                SelectedBrand = result;
            }
            
            IsPressEnabled = true;
        }

        /// <summary>
        /// Builds a fresh FilterCarViewModel from the current property values rather than changing
        /// the one received in Init.
        /// </summary>
        private async Task FilterAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            var filter = new FilterCarViewModel();
            filter.SelectedBrand = SelectedBrand;
            // The collection itself is assigned, not copied, so the returned filter and this page
            // share one SelectedCarTypes instance.
            filter.SelectedCarTypes = SelectedCarTypes;
            filter.MinPrice = MinPrice;
            filter.MaxPrice = MaxPrice;
            filter.IsManual = IsManual;
            filter.IsAuto = IsAuto;
            filter.InstantOnly = InstantOnly;
            filter.LorbetraPlusOnly = LorbetraPlusOnly;
            filter.LongTermBookingOnly = LongTermBookingOnly;
            filter.NewOnly = NewOnly;
            filter.RushOnly = RushOnly;
            filter.PerHourOnly = PerHourOnly;
            filter.PerDayOnly = PerDayOnly;

            // Pops this page and passes the filter back to the page model beneath it.
            // IsPressEnabled is set again only after the pop has been awaited.
            await CoreMethods.PopPageModel(filter);
            IsPressEnabled = true;
        }
     
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
        }

        /// <summary>
        /// Marked async but awaits nothing, so it runs to completion synchronously. IsSelected is
        /// flipped first and the list follows it: an unselected type becomes selected and is
        /// appended, and a second tap clears the flag and removes the first entry that Equals it.
        /// </summary>
        private async Task SelectCarTypesAsync(CarTypeViewModel selected)
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            selected.IsSelected = !selected.IsSelected;
            if (selected.IsSelected)
            {
                SelectedCarTypes.Add(selected);
            }
            else
            {
                SelectedCarTypes.Remove(selected);
            }
            
            IsPressEnabled = true;
        }

        /// <summary>
        /// Example: with IsManual true, a tap makes IsAuto true and forces IsManual to false. A
        /// second tap makes IsAuto false and leaves IsManual false, so neither transmission is
        /// selected.
        /// </summary>
        private async Task SelectAutoAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            IsAuto = !IsAuto;
            if (IsAuto)
            {
                IsManual = false;
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// This mirrors SelectAutoAsync. Turning manual on clears auto, while turning manual off
        /// changes nothing else.
        /// </summary>
        private async Task SelectManualAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            IsManual = !IsManual;
            if (IsManual)
            {
                IsAuto = false;
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Returns every value to its cleared state in place, without creating new collections.
        /// </summary>
        private async Task ResetFilterAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            // The list is cleared and every car type's IsSelected flag is reset, so the selection
            // list and the per-item flags agree again before the next toggle.
            SelectedCarTypes.Clear();
            foreach(var type in CarTypes)
            {
                type.IsSelected = false;
            }

            IsAuto = false;
            IsManual = false;
            
            InstantOnly = false;
            LorbetraPlusOnly = false;
              
            NewOnly = false;
            RushOnly = false;
            
            PerDayOnly = false;
            // Unlike a fresh page, where PerHourOnly starts true, a reset leaves every
            // pricing-period flag false.
            PerHourOnly = false;
            
            LongTermBookingOnly = false;

            MinPrice = 0;
            // The price ceiling after a reset is 500, the same as a fresh page without a previous
            // filter.
            MaxPrice = 500;
            // Null means no brand is chosen. The brand popup cannot produce this state, because it
            // ignores empty results.
            SelectedBrand = null;
            IsPressEnabled = true;
        }
    }
}
