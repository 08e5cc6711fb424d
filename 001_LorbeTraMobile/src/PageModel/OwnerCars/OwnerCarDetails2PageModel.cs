/*
 * Runs the second step of a car listing form. It receives an AddCarDTO from the previous page,
 * builds option lists for seats, transmission, fuel and drive train from enum names, and loads
 * selectable features from the car service. It then writes the user's choices back into the same
 * DTO before pushing the third page. On first appearance the option lists are filled first, then,
 * for an update, the DTO's stored values are marked as selected, then features are loaded. That
 * order matters because LoadSelectedField searches lists that InitiateSelection must already have
 * filled. Each single-choice group keeps at most one item flagged and mirrors it in a nullable
 * Selected* property, while features form a multi-choice set held in SelectedFeatures.
 */
using FreshMvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using LorbeTra.Mobile.Enum;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.DTO.CarModule;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    /// <summary>
    /// Holds the form state for one AddCarDTO instance, which Init stores and GoThirdPageAsync
    /// mutates and passes on by the same reference.
    /// </summary>
    public class OwnerCarDetails2PageModel : BasePageModel
    {
        /// <summary>
        /// Used here only to fetch the list of car specs that become the feature options.
        /// </summary>
        readonly ICarService _carService;
        public OwnerCarDetails2PageModel(ICarService carService)
        {
            _carService = carService;

            // The lambda is async, so Execute returns at the first await inside
            // LoadAvailableFeaturesAsync rather than when loading finishes, and the caller never
            // observes its exceptions.
            LoadAvailableFeaturesCommand = new Command(async () => await LoadAvailableFeaturesAsync());

            LoadSelectedFieldCommand = new Command(() => LoadSelectedField());

            InitiateSelectionCommand = new Command(() => InitiateSelection());

            GoThirdPageCommand = new Command(async () => await GoThirdPageAsync());

            // Each parameterized command casts its CommandParameter directly, so binding any other
            // type throws InvalidCastException; the target methods are synchronous despite their
            // names.
            SelectSeatsTypeCommand = new Command(
                (selected) => SelectSeatsTypeAsync((CarBasicsViewModel)selected));

            SelectTranmissionTypeCommand = new Command(
                (selected) => SelectTranmissionTypeAsync((CarBasicsViewModel)selected));

            SelectPetrolTypeCommand = new Command(
                (selected) => SelectPetrolTypeAsync((CarBasicsViewModel)selected));

            SelectDriveTypeCommand = new Command(
                (selected) => SelectDriveTypeAsync((CarBasicsViewModel)selected));

            SelectCarFeaturesCommand = new Command(
                (selected) => SelectCarFeaturesAsync((FeaturesViewModel)selected));
        }

        public ICommand LoadSelectedFieldCommand
        {
            get { return _loadSelectedField; }
            set { if (Equals(_loadSelectedField, value)) return; _loadSelectedField = value; RaisePropertyChanged(); }
        }
        public ICommand LoadAvailableFeaturesCommand
        {
            get { return _loadAvailableFeatures; }
            set { if (Equals(_loadAvailableFeatures, value)) return; _loadAvailableFeatures = value; RaisePropertyChanged(); }
        }
        public ICommand InitiateSelectionCommand
        {
            get { return _iInitiateSelection; }
            set { if (Equals(_iInitiateSelection, value)) return; _iInitiateSelection = value; RaisePropertyChanged(); }
        }
        public ICommand SelectSeatsTypeCommand
        {
            get { return _selectSeatsType; }
            set { if (Equals(_selectSeatsType, value)) return; _selectSeatsType = value; RaisePropertyChanged(); }
        }
        public ICommand SelectTranmissionTypeCommand
        {
            get { return _selectTranmissionType; }
            set { if (Equals(_selectTranmissionType, value)) return; _selectTranmissionType = value; RaisePropertyChanged(); }
        }
        public ICommand SelectPetrolTypeCommand
        {
            get { return _selectPetrolType; }
            set { if (Equals(_selectPetrolType, value)) return; _selectPetrolType = value; RaisePropertyChanged(); }
        }
        public ICommand SelectDriveTypeCommand
        {
            get { return _selectDriveType; }
            set { if (Equals(_selectDriveType, value)) return; _selectDriveType = value; RaisePropertyChanged(); }
        }
        public ICommand SelectCarFeaturesCommand
        {
            get { return _selectCarFeatures; }
            set { if (Equals(_selectCarFeatures, value)) return; _selectCarFeatures = value; RaisePropertyChanged(); }
        }
        public ICommand GoThirdPageCommand
        {
            get { return _goThirdPage; }
            set { if (Equals(_goThirdPage, value)) return; _goThirdPage = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Item IsSelected flags drive what the view highlights, while the matching Selected*
        /// property holds the logical choice that validation and the DTO use.
        /// </summary>
        public ObservableCollection<CarBasicsViewModel> SeatsType
        {
            get => _seatsType;
            set { if (Equals(_seatsType, value)) return; _seatsType = value; RaisePropertyChanged(); }
        }
        public ObservableCollection<CarBasicsViewModel> TransmissionType
        {
            get => _tranmissionType;
            set { if (Equals(_tranmissionType, value)) return; _tranmissionType = value; RaisePropertyChanged(); }
        }
        public ObservableCollection<CarBasicsViewModel> PetrolType
        {
            get => _petrolType;
            set { if (Equals(_petrolType, value)) return; _petrolType = value; RaisePropertyChanged(); }
        }
        public ObservableCollection<CarBasicsViewModel> DriveTrainType
        {
            get => _driveTrainType;
            set { if (Equals(_driveTrainType, value)) return; _driveTrainType = value; RaisePropertyChanged(); }
        }
        public ObservableCollection<FeaturesViewModel> AvailableFeatures
        {
            get => _availableFeatures;
            set { if (Equals(_availableFeatures, value)) return; _availableFeatures = value; RaisePropertyChanged(); }
        }
        public ObservableCollection<FeaturesViewModel> SelectedFeatures
        {
            get => _selectedFeatures;
            set { if (Equals(_selectedFeatures, value)) return; _selectedFeatures = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Null means nothing chosen in that group; IsValidate rejects the page while any of the
        /// four is null. Nullable enums compare by value, so setting the same member again raises
        /// no notification.
        /// </summary>
        public SeaterTypeEnum? SelectedSeater
        {
            get => _selectedSeater;
            set { if (Equals(SelectedSeater, value)) return; _selectedSeater = value; RaisePropertyChanged(); }
        }
        public FuelTypeEnum? SelectedPetrol
        {
            get => _selectedPetrol;
            set { if (_selectedPetrol == value) return; _selectedPetrol = value; RaisePropertyChanged(); }
        }

        public TransmissionEnum? SelectedTransmission
        {
            get => _selectedTransmission; 
            set { if (_selectedTransmission == value) return; _selectedTransmission = value; RaisePropertyChanged(); }
        }

        public WheelDriveTypeEnum? SelectedDriveTrain { 
            get => _selectedDriveTrain; 
            set { if (_selectedDriveTrain == value) return; _selectedDriveTrain = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Compared ordinally, so a change in letter case alone still counts as a change; copied
        /// into the DTO's Description on navigation.
        /// </summary>
        public string Desc
        {
           get => _desc;
           set { if (string.Equals(_desc, value, System.StringComparison.Ordinal)) return; _desc = value; RaisePropertyChanged(); }
        }

        public bool IsHourlyChecked { 
            get => _isHourlyChecked; 
            set { if (_isHourlyChecked == value) return; _isHourlyChecked = value; RaisePropertyChanged(); } 
        }
        public bool IsDailyChecked {
            get => _isDailyChecked;
            set { if (_isDailyChecked == value) return; _isDailyChecked = value; RaisePropertyChanged(); }
        }
        public bool IsRushHourBookingChecked { 
            get => _isRushHourBookingChecked;
            set { if (_isRushHourBookingChecked == value) return; _isRushHourBookingChecked = value; RaisePropertyChanged(); }
        }


        /// <summary>
        /// Created up front so bindings and the Clear calls in the Get*Type methods never see a
        /// null collection before first load.
        /// </summary>
        ObservableCollection<CarBasicsViewModel> _seatsType = new ObservableCollection<CarBasicsViewModel>();
        ObservableCollection<CarBasicsViewModel> _tranmissionType = new ObservableCollection<CarBasicsViewModel>();
        ObservableCollection<CarBasicsViewModel> _petrolType = new ObservableCollection<CarBasicsViewModel>();
        ObservableCollection<CarBasicsViewModel> _driveTrainType = new ObservableCollection<CarBasicsViewModel>();
        ObservableCollection<FeaturesViewModel> _availableFeatures = new ObservableCollection<FeaturesViewModel>();
        ObservableCollection<FeaturesViewModel> _selectedFeatures = new ObservableCollection<FeaturesViewModel>();

        ICommand _loadSelectedField;
        ICommand _loadAvailableFeatures;
        ICommand _iInitiateSelection;
        ICommand _selectSeatsType;
        ICommand _selectTranmissionType;
        ICommand _selectPetrolType;
        ICommand _selectDriveType;
        ICommand _selectCarFeatures;
        ICommand _goThirdPage;


        SeaterTypeEnum? _selectedSeater;
        FuelTypeEnum? _selectedPetrol;
        TransmissionEnum? _selectedTransmission;
        WheelDriveTypeEnum? _selectedDriveTrain;
        string _desc;
        bool _isHourlyChecked;
        bool _isDailyChecked;
        bool _isRushHourBookingChecked;

        /// <summary>
        /// Set only in Init, and only when initData is an AddCarDTO. ViewIsAppearing,
        /// LoadSelectedField and GoThirdPageAsync dereference it without a check, so Init must
        /// receive one.
        /// </summary>
        AddCarDTO _dto;

        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is AddCarDTO car)
            {
                _dto = car;
            }
        }

        /// <summary>
        /// IsFirstLoad gates the setup so that reappearing, for example on return from the third
        /// page, keeps the user's current selections instead of rebuilding the lists.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                // Must run before LoadSelectedField, which looks up the DTO's values in the lists
                // built here.
                InitiateSelection();
                // Only an update has stored values to show; for a new car every group starts
                // unselected.
                if (_dto.IsUpdate)
                {
                    LoadSelectedField();
                }
                // Because of the async lambda, this can return before the service call completes,
                // so the loading popup may close before features appear.
                LoadAvailableFeaturesCommand.Execute(null);
                await PopupUtils.HideLoadingPopupAsync();
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Matches each stored enum against the list by name. For example, a stored SeaterType of
        /// Five_Seater gives "Five_Seater", which marks the item labelled "5". A value with no
        /// matching item leaves every item in that group unflagged, but the Selected* property is
        /// still set.
        /// </summary>
        void LoadSelectedField()
        {
            this.SelectedPetrol = _dto.PetroType;
            var petrol = PetrolType.Where(x => x.Value == SelectedPetrol.ToString()).FirstOrDefault();
            if (petrol != null)
            {
                petrol.IsSelected = true;
            }

            this.SelectedSeater = _dto.SeaterType;
            var seats = SeatsType.Where(x => x.Value == SelectedSeater.ToString()).FirstOrDefault();
            if (seats != null)
            {
                seats.IsSelected = true;
            }

            this.SelectedTransmission = _dto.Transmission;
            var transmit = TransmissionType.Where(x => x.Value == SelectedTransmission.ToString()).FirstOrDefault();
            if (transmit != null)
            {
                transmit.IsSelected = true;
            }

            this.SelectedDriveTrain = _dto.WheelDriveType;
            // Reads the backing field directly; it is the same collection the DriveTrainType
            // property returns.
            var drive = _driveTrainType.Where(x => x.Value == SelectedDriveTrain.ToString()).FirstOrDefault();
            if (drive != null)
            {
                drive.IsSelected = true;
            }

            this.Desc = _dto.Description;
        }


        /// <summary>
        /// Toggles membership, so SelectedFeatures keeps items in the order they were chosen, and
        /// tapping a chosen feature removes it.
        /// </summary>
        void SelectCarFeaturesAsync(FeaturesViewModel selected)
        {
            selected.IsSelected = !selected.IsSelected;
            if (selected.IsSelected)
            {
                SelectedFeatures.Add(selected);
            }
            else
            {
                SelectedFeatures.Remove(selected);
            }
        }
        /// <summary>
        /// The empty check means the service is queried only once per page instance; later calls do
        /// nothing while features are present.
        /// </summary>
        async Task LoadAvailableFeaturesAsync()
        {
            if (AvailableFeatures.Count == 0)
            {
                List<FeaturesViewModel> result = new List<FeaturesViewModel>();

                // The result is enumerated directly, so a null result from the service throws
                // here.
                var data = await _carService.GetAllCarSpecs();

                foreach (var item in data)
                {
                    FeaturesViewModel feature = new FeaturesViewModel();
                    feature.Id = item.Id;
                    feature.Name = item.Name;
                    // Features whose names are not in GetFaetureImage's table get an empty image
                    // name.
                    feature.ImageUrl = GetFaetureImage(item.Name);
                    result.Add(feature);
                }
                // Replacing the whole collection raises one property change instead of one per
                // added item. GetSelectedFeatures must run after this, because it searches the new
                // _availableFeatures.
                AvailableFeatures = new ObservableCollection<FeaturesViewModel>(result);
                if (_dto.IsUpdate)
                {
                    GetSelectedFeatures();
                }
            }
        }
        /// <summary>
        /// Marks and collects the features saved on the car being updated. A name repeated in
        /// CarSpecNames adds the same feature twice, and its Id then appears twice in CarSpecIds.
        /// </summary>
        void GetSelectedFeatures()
        {
            // Each name must match a loaded feature's Name exactly. An unmatched name is skipped.
            foreach (var name in _dto.CarSpecNames)
            {
                var feature = _availableFeatures.Where(x => x.Name == name).FirstOrDefault();
                if (feature == null)
                {
                    continue;
                }
                feature.IsSelected = true;
                SelectedFeatures.Add(feature);
            }
        }
        /// <summary>
        /// Lower-cases the name, so "Bluetooth" and "BLUETOOTH" both map to "ic_black_bluetooth". A
        /// null name throws on ToLower.
        /// </summary>
        string GetFaetureImage(string name)
        {
            switch (name.ToLower())
            {
                case "bluetooth":
                    return "ic_black_bluetooth";
                case "aux":
                    return "ic_black_aux";
                case "navigator":
                    return "ic_gps";
                case "child seat":
                    return "ic_black_child_seat";
                case "pet friendly":
                    return "ic_black_pet_friendly";
                case "allow smoking":
                    return "ic_black_smoke";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Each Get*Type method clears and refills its list, so calling this again discards all
        /// item selection flags.
        /// </summary>
        void InitiateSelection()
        {
            GetFuelType();
            GetDriveTrainType();
            GetTranmissionType();
            GetSeatsType();
        }
        /// <summary>
        /// Single-choice toggle. From nothing chosen, tapping X flags X and sets
        /// SelectedTransmission to X. Tapping X again unflags it and sets null. Tapping Y instead
        /// unflags X, flags Y and sets Y. IsPressEnabled blocks other guarded actions while this
        /// runs.
        /// </summary>
        void SelectTranmissionTypeAsync(CarBasicsViewModel selected)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            foreach (CarBasicsViewModel type in this.TransmissionType)
            {
                if (selected == type)
                    selected.IsSelected = !selected.IsSelected;
                else
                {
                    type.IsSelected = false;
                }
            }
            // Value always comes from an enum name built in GetTranmissionType, so the parse
            // succeeds for items from this list.
            var transmission = GetTransmissionTypeFromString(selected.Value);
            // Comparing with the previous choice makes a second tap on the same item clear the
            // selection, in step with its IsSelected flag.
            SelectedTransmission = SelectedTransmission == transmission ? (TransmissionEnum?)null : transmission;

            IsPressEnabled = true;
        }
        /// <summary>
        /// Same toggle as SelectTranmissionTypeAsync, applied to the fuel list and SelectedPetrol.
        /// </summary>
        void SelectPetrolTypeAsync(CarBasicsViewModel selected)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            foreach (CarBasicsViewModel type in this.PetrolType)
            {
                if (selected == type)
                    selected.IsSelected = !selected.IsSelected;
                else
                {
                    type.IsSelected = false;
                }
            }
            var petrol = GetFuelTypeFromString(selected.Value);
            SelectedPetrol = SelectedPetrol == petrol ? (FuelTypeEnum?)null : petrol;

            IsPressEnabled = true;
        }
        /// <summary>
        /// Same toggle as SelectTranmissionTypeAsync, applied to the drive train list and
        /// SelectedDriveTrain.
        /// </summary>
        void SelectDriveTypeAsync(CarBasicsViewModel selected)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            foreach (CarBasicsViewModel type in this.DriveTrainType)
            {
                if (selected == type)
                    selected.IsSelected = !selected.IsSelected;
                else
                {
                    type.IsSelected = false;
                }
            }
            var drivetrain = GetDriveTrainTypeFromString(selected.Value);
            SelectedDriveTrain = SelectedDriveTrain == drivetrain ? (WheelDriveTypeEnum?)null : drivetrain;

            IsPressEnabled = true;
        }
        /// <summary>
        /// Same toggle as SelectTranmissionTypeAsync, applied to the seats list and SelectedSeater.
        /// </summary>
        void SelectSeatsTypeAsync(CarBasicsViewModel selected)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            foreach (CarBasicsViewModel type in this.SeatsType)
            {
                if (selected == type)
                    selected.IsSelected = !selected.IsSelected;
                else
                {
                    type.IsSelected = false;
                }
            }
            var seat = GetSeatTypeFromString(selected.Value);
            SelectedSeater = this.SelectedSeater == seat ? (SeaterTypeEnum?)null : seat;

            IsPressEnabled = true;

        }

        /// <summary>
        /// Builds one item per WheelDriveTypeEnum name, keeping the raw name in Value for parsing
        /// and lookup, and a display label in FormattedValue.
        /// </summary>
        void GetDriveTrainType()
        {
            DriveTrainType.Clear();
            var myValues = System.Enum.GetNames(typeof(WheelDriveTypeEnum)).ToList();
            foreach (string value in myValues)
            {
                CarBasicsViewModel model = new CarBasicsViewModel();
                model.Value = value;

                // Any name other than "TwoWheel" is labelled "4WD", including any member added to
                // the enum later.
                if (value == "TwoWheel")
                {
                    model.FormattedValue = "2WD";
                }
                else
                {
                    model.FormattedValue = "4WD";
                }
                DriveTrainType.Add(model);

            }
        }
        /// <summary>
        /// Uses the enum name unchanged as the display label.
        /// </summary>
        void GetTranmissionType()
        {
            TransmissionType.Clear();
            var myValues = System.Enum.GetNames(typeof(TransmissionEnum)).ToList();
            foreach (string value in myValues)
            {
                CarBasicsViewModel model = new CarBasicsViewModel();
                model.Value = value;
                model.FormattedValue = value;
                TransmissionType.Add(model);

            }
        }
        /// <summary>
        /// Names outside the four handled below get no label and keep FormattedValue at its
        /// default.
        /// </summary>
        void GetSeatsType()
        {
            SeatsType.Clear();
            var myValues = System.Enum.GetNames(typeof(SeaterTypeEnum)).ToList();
            foreach (string value in myValues)
            {
                CarBasicsViewModel model = new CarBasicsViewModel();
                model.Value = value;

                if (value == "Two_Seater")
                {
                    model.FormattedValue = "2";
                }
                else if (value == "Five_Seater")
                {
                    model.FormattedValue = "5";
                }
                else if (value == "Seven_Seater")
                {
                    model.FormattedValue = "7";
                }
                else if (value == "Seven_Plus_Seater")
                {
                    model.FormattedValue = "7+";
                }
                SeatsType.Add(model);

            }
        }
        /// <summary>
        /// Uses the enum name unchanged as the display label.
        /// </summary>
        void GetFuelType()
        {
            PetrolType.Clear();
            var myValues = System.Enum.GetNames(typeof(FuelTypeEnum)).ToList();
            foreach (string value in myValues)
            {
                CarBasicsViewModel model = new CarBasicsViewModel();
                model.Value = value;
                model.FormattedValue = value;
                PetrolType.Add(model);
            }
        }

        /// <summary>
        /// The TryParse result is ignored. On failure the out value is the enum's zero value, so an
        /// unknown string does not throw but maps to that value. This overload is case-sensitive
        /// and also accepts numeric strings.
        /// </summary>
        public FuelTypeEnum GetFuelTypeFromString(string result)
        {
            FuelTypeEnum readyResult;
            System.Enum.TryParse(result, out readyResult);
            return readyResult;
        }
        /// <summary>
        /// Same parse rule as GetFuelTypeFromString, for TransmissionEnum.
        /// </summary>
        public TransmissionEnum GetTransmissionTypeFromString(string result)
        {
            TransmissionEnum readyResult;
            System.Enum.TryParse(result, out readyResult);
            return readyResult;
        }   
        /// <summary>
        /// Same parse rule as GetFuelTypeFromString, for SeaterTypeEnum.
        /// </summary>
        public SeaterTypeEnum GetSeatTypeFromString(string result)
        {
            SeaterTypeEnum readyResult;
            System.Enum.TryParse(result, out readyResult);
            return readyResult;
        }      
        /// <summary>
        /// Same parse rule as GetFuelTypeFromString, for WheelDriveTypeEnum.
        /// </summary>
        public WheelDriveTypeEnum GetDriveTrainTypeFromString(string result)
        {
            WheelDriveTypeEnum readyResult;
            System.Enum.TryParse(result, out readyResult);
            return readyResult;
        }

        /// <summary>
        /// Requires all four single-choice groups; features and Desc are optional.
        /// </summary>
        bool IsValidate()
        {
            if (SelectedPetrol == null || SelectedSeater == null
                || SelectedTransmission == null || SelectedDriveTrain == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the press guard before validating but clears it only after validation passes, so
        /// a failed check leaves the buttons usable.
        /// </summary>
        async Task GoThirdPageAsync()
        {
            if (!IsPressEnabled) return;

            if (!IsValidate())
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert,
                    AppResources.Alert, AppResources.SelectRequiredField, "Ok", true);
                return;
            }

            IsPressEnabled = false;
            // The .Value reads cannot meet null here because IsValidate has just passed.
            _dto.SeaterType = SelectedSeater.Value;
            _dto.Transmission = SelectedTransmission.Value;
            _dto.PetroType = SelectedPetrol.Value;
            _dto.WheelDriveType = SelectedDriveTrain.Value;
            // Cleared first so that going back and forward again replaces the saved IDs instead of
            // appending to them.
            _dto.CarSpecIds.Clear();
            foreach (var item in _selectedFeatures)
            {
                _dto.CarSpecIds.Add(item.Id);
            }
            _dto.Description = Desc;

            // FreshMvvm push with the same DTO as init data, non-modal and animated.
            await CoreMethods.PushPageModel<OwnerCarDetails3PageModel>(_dto, false, true);
            // Re-enabled once the push completes, so the page accepts taps again when the user
            // navigates back to it.
            IsPressEnabled = true;
        }
    }
}
