/*
 * Runs the first page of the owner's car details form. The owner picks brand, model, body type and
 * year from selection popups and types plate and mileage; the fields are then validated and
 * bundled into an AddCarDTO that is pushed to OwnerCarDetails2PageModel. Init may hand in a
 * CarViewModel. On first appearance the brand and model catalogue is loaded from ICarService and,
 * if a CarViewModel was given, its values fill the bindable fields. The popup handlers and
 * GoSecondPageAsync check and clear the inherited IsPressEnabled flag so repeated taps are dropped
 * while one is running. The model can only be chosen after the brand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class OwnerCarDetails1PageModel:BasePageModel
    {
        /// <summary>
        /// Source of the brand and model catalogue; the constructor stores it and it is only read
        /// in LoadAllBrand.
        /// </summary>
        readonly ICarService _carService;

        /// <summary>
        /// Each command property below follows the same pattern: the setter ignores an equal value
        /// and otherwise raises a change notification. The constructor assigns all of them once.
        /// </summary>
        private ICommand popCarBrandCommand;
        public ICommand PopCarBrandCommand
        {
            get => popCarBrandCommand;
            set
            {
                if (Equals(popCarBrandCommand, value))
                    return;

                popCarBrandCommand = value;
                RaisePropertyChanged(nameof(PopCarBrandCommand));
            }
        }
        
        private ICommand popCarModelCommand;
        public ICommand PopCarModelCommand
        {
            get => popCarModelCommand;
            set
            {
                if (Equals(popCarModelCommand, value))
                    return;

                popCarModelCommand = value;
                RaisePropertyChanged(nameof(PopCarModelCommand));
            }
        }
        
        private ICommand popCarBodyTypeCommand;
        public ICommand PopCarBodyTypeCommand
        {
            get => popCarBodyTypeCommand;
            set
            {
                if (Equals(popCarBodyTypeCommand, value))
                    return;

                popCarBodyTypeCommand = value;
                RaisePropertyChanged(nameof(PopCarBodyTypeCommand));
            }
        }
        
        private ICommand popYearCommand;
        public ICommand PopYearCommand
        {
            get => popYearCommand;
            set
            {
                if (Equals(popYearCommand, value))
                    return;

                popYearCommand = value;
                RaisePropertyChanged(nameof(PopYearCommand));
            }
        }
        
        private ICommand goSecondPageCommand;
        public ICommand GoSecondPageCommand
        {
            get => goSecondPageCommand;
            set
            {
                if (Equals(goSecondPageCommand, value))
                    return;

                goSecondPageCommand = value;
                RaisePropertyChanged(nameof(GoSecondPageCommand));
            }
        }

        private ICommand tosCheckedCommand;
        public ICommand TosCheckedCommand
        {
            get => tosCheckedCommand;
            set
            {
                if (Equals(tosCheckedCommand, value))
                    return;

                tosCheckedCommand = value;
                RaisePropertyChanged(nameof(TosCheckedCommand));
            }
        }

        private ICommand openTosCommand;
        public ICommand OpenTosCommand
        {
            get => openTosCommand;
            set
            {
                if (Equals(openTosCommand, value))
                    return;

                openTosCommand = value;
                RaisePropertyChanged(nameof(OpenTosCommand));
            }
        }

        private ICommand openPPCommand;
        public ICommand OpenPPCommand
        {
            get => openPPCommand;
            set
            {
                if (Equals(openPPCommand, value))
                    return;

                openPPCommand = value;
                RaisePropertyChanged(nameof(OpenPPCommand));
            }
        }
        
        /// <summary>
        /// The string fields use ordinal comparison, so a change in letter case alone still counts
        /// as a new value and notifies the view.
        /// </summary>
        private string carBrand;
        public string CarBrand
        {
            get => carBrand;
            set
            {
                if (string.Equals(carBrand, value, StringComparison.Ordinal))
                    return;

                carBrand = value;
                RaisePropertyChanged(nameof(CarBrand));
            }
        }

        /// <summary>
        /// Each *Error property holds the message shown under its field. IsValidate sets it, and
        /// the matching popup handler resets it to null when a non-empty choice comes back.
        /// </summary>
        private string carBrandError;
        public string CarBrandError
        {
            get => carBrandError;
            set
            {
                if (string.Equals(carBrandError, value, StringComparison.Ordinal))
                    return;

                carBrandError = value;
                RaisePropertyChanged(nameof(CarBrandError));
            }
        }

        private string carModel;
        public string CarModel
        {
            get => carModel;
            set
            {
                if (string.Equals(carModel, value, StringComparison.Ordinal))
                    return;

                carModel = value;
                RaisePropertyChanged(nameof(CarModel));
            }
        }
        
        private string carModelError;
        public string CarModelError
        {
            get => carModelError;
            set
            {
                if (string.Equals(carModelError, value, StringComparison.Ordinal))
                    return;

                carModelError = value;
                RaisePropertyChanged(nameof(CarModelError));
            }
        }
        
        private string carBodyType;
        public string CarBodyType
        {
            get => carBodyType;
            set
            {
                if (string.Equals(carBodyType, value, StringComparison.Ordinal))
                    return;

                carBodyType = value;
                RaisePropertyChanged(nameof(CarBodyType));
            }
        }
        
        private string carBodyTypeError;
        public string CarBodyTypeError
        {
            get => carBodyTypeError;
            set
            {
                if (string.Equals(carBodyTypeError, value, StringComparison.Ordinal))
                    return;

                carBodyTypeError = value;
                RaisePropertyChanged(nameof(CarBodyTypeError));
            }
        }
        
        private string carPlateNo;
        public string CarPlateNo
        {
            get => carPlateNo;
            set
            {
                if (string.Equals(carPlateNo, value, StringComparison.Ordinal))
                    return;

                carPlateNo = value;
                RaisePropertyChanged(nameof(CarPlateNo));
            }
        }
        
        private string carPlateNoError;
        public string CarPlateNoError
        {
            get => carPlateNoError;
            set
            {
                if (string.Equals(carPlateNoError, value, StringComparison.Ordinal))
                    return;

                carPlateNoError = value;
                RaisePropertyChanged(nameof(CarPlateNoError));
            }
        }
        
        /// <summary>
        /// Exact double comparison. Any different mileage, however small the difference, raises a
        /// notification.
        /// </summary>
        private double carMileage;
        public double CarMileage
        {
            get => carMileage;
            set
            {
                if (carMileage == value)
                    return;

                carMileage = value;
                RaisePropertyChanged(nameof(CarMileage));
            }
        }
        
        private string carMileageError;
        public string CarMileageError
        {
            get => carMileageError;
            set
            {
                if (string.Equals(carMileageError, value, StringComparison.Ordinal))
                    return;

                carMileageError = value;
                RaisePropertyChanged(nameof(CarMileageError));
            }
        }

        private string yearManufacture;
        public string YearManufacture
        {
            get => yearManufacture;
            set
            {
                if (string.Equals(yearManufacture, value, StringComparison.Ordinal))
                    return;

                yearManufacture = value;
                RaisePropertyChanged(nameof(YearManufacture));
            }
        }
        
        private string yearManufactureError;
        public string YearManufactureError
        {
            get => yearManufactureError;
            set
            {
                if (string.Equals(yearManufactureError, value, StringComparison.Ordinal))
                    return;

                yearManufactureError = value;
                RaisePropertyChanged(nameof(YearManufactureError));
            }
        }

        /// <summary>
        /// Read when building the AddCarDTO. Nothing in this class sets it, so its value comes from
        /// whatever the view binds to it.
        /// </summary>
        private bool isVehicleStatus;
        public bool IsVehicleStatus
        {
            get => isVehicleStatus;
            set
            {
                if (isVehicleStatus == value)
                    return;

                isVehicleStatus = value;
                RaisePropertyChanged(nameof(IsVehicleStatus));
            }
        }
        
        //List brand & model from service
        private List<CarBrandDTO> brands = new List<CarBrandDTO>();
        /// <summary>
        /// Brand catalogue, each entry carrying its Models. An empty list is the signal used by
        /// ViewIsAppearing and LoadAllBrand to fetch it.
        /// </summary>
        List<CarBrandDTO> Brands
        {
            get => brands;
            set
            {
                if (Equals(brands, value))
                    return;

                brands = value;
                RaisePropertyChanged(nameof(Brands));
            }
        }

        /// <summary>
        /// Car being edited. When it stays null the page is adding a new car, and GoSecondPageAsync
        /// copies none of the extra car details.
        /// </summary>
        private CarViewModel carVm;
        public CarViewModel CarVm
        {
            get => carVm;
            set
            {
                if (Equals(carVm, value))
                    return;

                carVm = value;
                RaisePropertyChanged(nameof(CarVm));
            }
        }

        // true if user checked the checkbox
        private bool isTncChecked;

        /// <summary>
        /// Must be true before GoSecondPageAsync will validate or navigate. TosCheckedAsync flips
        /// it.
        /// </summary>
        public bool IsTncChecked
        {
            get => isTncChecked;
            set
            {
                if (isTncChecked == value)
                    return;

                isTncChecked = value;
                RaisePropertyChanged(nameof(IsTncChecked));
            }
        }


        /// <summary>
        /// Each command wraps its async handler in an async lambda, so taps start the Task without
        /// the Command waiting for it.
        /// </summary>
        public OwnerCarDetails1PageModel(ICarService carService)
        {
            _carService = carService;
            PopCarBrandCommand = new Command(async ()=>await PopCarBrandAsync());
            PopCarBodyTypeCommand = new Command(async ()=>await PopCarBodyTypeAsync());
            PopYearCommand = new Command(async ()=>await PopYearAsync());
            PopCarModelCommand = new Command(async ()=>await PopCarModelAsync());
            GoSecondPageCommand = new Command(async ()=>await GoSecondPageAsync());
            TosCheckedCommand = new Command(async ()=>await TosCheckedAsync());
            OpenTosCommand = new Command(async ()=>await OpenTosAsync());
            OpenPPCommand = new Command(async ()=>await OpenPPAsync());
        }

        /// <summary>
        /// Any initData that is not a CarViewModel, including null, leaves CarVm unset, so the page
        /// behaves as an add flow.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            //cast CarVM
            if (initData is CarViewModel carViewModel)
            {
                CarVm = carViewModel;
            }
        }

        /// <summary>
        /// Loading and field mapping are guarded by the empty catalogue. They therefore run on the
        /// first appearance and are skipped on later ones, such as returning from the second page,
        /// so edits made there are not overwritten.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // If the service returned an empty list, this block runs again on the next appearance
            // and retries the load.
            if (Brands.Count == 0)
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                await LoadAllBrand();
                // Fields are mapped only after the brands have loaded, because the brand name is
                // looked up by the model that CarVm holds (its CarBrandId is the model's id).
                if (CarVm != null)
                {
                    //Map value from CarVM to other properties
                    var brandDTo = Brands.FirstOrDefault(x => x.Models.Any(m => m.Id == CarVm.CarBrandId));
                    CarBrand = brandDTo.BrandName;
                    CarModel = CarVm.ModelName;
                    // Turns the year into text so that it matches the strings offered by the year
                    // picker and parsed by IsValidate.
                    YearManufacture = CarVm.Year.ToString();
                    CarPlateNo = CarVm.CarNumberPlate;
                    CarBodyType = CarVm.DisplayCarBodyType;
                    // A car with no recorded mileage shows 0. IsValidate rejects 0, so the owner
                    // must type a mileage before continuing.
                    CarMileage = CarVm.CurrentMileage ?? 0;
                }
                // The loading popup shown above is closed here whether or not CarVm was mapped.
                await PopupUtils.HideLoadingPopupAsync();
            }
        }

        /// <summary>
        /// Opens the privacy policy page in the system browser. The press flag stops a second tap
        /// from opening it twice.
        /// </summary>
        private async Task OpenPPAsync()
        {
            try
            {
                if (!IsPressEnabled)
                    return;
                IsPressEnabled = false;
                await Browser.OpenAsync("https://www.carshare.example/privacy-policy/");
                IsPressEnabled = true;
            }
            catch (Exception)
            {
                // Puts the flag back when opening the browser throws, so the page's buttons do not
                // stay disabled.
                IsPressEnabled = true;
            }
        }

        private async Task OpenTosAsync()
        {
            try
            {
                if (!IsPressEnabled)
                    return;
                IsPressEnabled = false;
                await Browser.OpenAsync("https://www.carshare.example/term-of-service/");
                IsPressEnabled = true;
            }
            catch (Exception)
            {
                IsPressEnabled = true;
            }
        }

        /// <summary>
        /// Flips the terms checkbox state. There is no await, so it finishes synchronously.
        /// </summary>
        private async Task TosCheckedAsync()
        {
            IsTncChecked = !IsTncChecked;
        }

        /// <summary>
        /// Shows the models of the chosen brand and stores the one picked.
        /// </summary>
        private async Task PopCarModelAsync()
        {
            if(!IsPressEnabled)
                return;
            // Checked before IsPressEnabled is cleared, so showing this alert does not lock the
            // other buttons.
            if (string.IsNullOrEmpty(CarBrand))
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.SelectCarBrandFirst,"Ok",true);
                return;
            }
            
            IsPressEnabled = false;
            // Collects model names from every catalogue entry whose BrandName equals CarBrand. If
            // the brand appears twice, its model lists are merged.
            List<string> carModels = Brands
                .Where(x => x.BrandName == CarBrand)
                .SelectMany(x => x.Models)
                .Select(x => x.Name)
                .ToList();

            var carModelList = new List<SelectionModel>();
            foreach (var model in carModels)
            {
                var row = new SelectionModel
                {
                    Value = model
                };
                carModelList.Add(row);
            }
                    
            // The current CarModel is passed so the popup can mark it. An empty or null result
            // means no choice, and the model is kept.
            var val = await PopupUtils.ShowSelectListPopupAsync(carModelList, AppResources.SelectCarModel,CarModel);
            if (!string.IsNullOrEmpty(val))
            {
                CarModel = val;
                CarModelError = null;
            }
            IsPressEnabled = true;

        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, so only one error
        /// message is set per call. Earlier error messages are not cleared here.
        /// </summary>
        private bool IsValidate()
        {
            // Parsed up front. The year checks below rely on the result only after the emptiness
            // check has passed.
            var isYear = int.TryParse(YearManufacture, out var year);
            
            if (string.IsNullOrEmpty(CarBrand))
            {
                CarBrandError=AppResources.FillinRequiredField;
                return false;
            }
            
            if (string.IsNullOrEmpty(CarModel))
            {
                CarModelError = AppResources.FillinRequiredField;
                return false;
            }
            
            if (string.IsNullOrEmpty(CarBodyType))
            {
                CarBodyTypeError = AppResources.FillinRequiredField;
                return false;
            }
            
            if (string.IsNullOrEmpty(YearManufacture))
            {
                YearManufactureError = AppResources.FillinRequiredField;
                return false;
            }
            
            // Rejects text that is not an integer and any year after the current one.
            if ( !isYear || year > DateTime.Now.Year)
            {
                YearManufactureError = AppResources.InvalidYear;
                return false;
            }

            // Allows at most ten years of age. With the current year as Y, Y-10 passes and Y-11
            // fails, and the message shows Y-10 as the earliest allowed year.
            if (DateTime.Now.Year - year > 10)
            {
                YearManufactureError =string.Format(AppResources.YearOfManufactureEarlierThanIsNotAllowed, DateTime.Now.Year - 10);
                return false;
            }
            
            if (string.IsNullOrEmpty(CarPlateNo))
            {
                CarPlateNoError = AppResources.FillinRequiredField;
                return false;
            }

            // The plate must start with a letter followed only by letters or digits. "ABC123"
            // passes, while "1ABC" and "AB 12" fail because of the leading digit and the space.
            if (!Regex.IsMatch(CarPlateNo, @"^[a-zA-Z][a-zA-Z0-9]*$"))
            {
                CarPlateNoError = AppResources.SpecialCharacterOrSymbolIsNotAllowed;
                return false;
            }
            
            // Zero and negative mileage fail, which also catches the 0 set when the car had no
            // mileage.
            if (CarMileage <= 0)
            {
                CarMileageError = AppResources.FillinRequiredField;
                return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// Order matters here. The terms check comes first, then validation so the error texts
        /// appear, and only then the press guard before building and pushing the DTO.
        /// </summary>
        private async Task GoSecondPageAsync()
        {
            if (!IsTncChecked)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.AgreeToTOS,"Ok");
                return;
            }
            if(!IsValidate())
                return;

            if(!IsPressEnabled)
                return;
            IsPressEnabled = false;
            // Push to details2
            var carDetails = new AddCarDTO();
            // Get Model list from Brand Value
            var modelList = Brands
                .FirstOrDefault(x => x.BrandName == CarBrand)
                ?.Models;
            // The model id is looked up by name in the first brand whose name matches, so two
            // models sharing a name resolve to the first.
            carDetails.ModelId = modelList.FirstOrDefault(x => x.Name == CarModel).Id;
            // Cannot throw at this point, because IsValidate has already confirmed that
            // YearManufacture parses as an integer.
            carDetails.Year = int.Parse(YearManufacture);
            carDetails.PlateNumber = CarPlateNo;
            carDetails.CurrentMileage = CarMileage;
            // Converts the picker label to the enum. Labels not matched there become Unknown.
            carDetails.CarBodyTypeEnum = GetCarBodyTypeEnumByString(CarBodyType);
            carDetails.VehicleStatus = IsVehicleStatus;
            // In edit mode the details that this page does not show are carried over from CarVm.
            // The second page therefore starts with the car's existing values, and IsUpdate marks
            // the DTO as an update.
            if (CarVm != null)
            {
                //info from car vm
                carDetails.Transmission = CarVm.CarTransmissionType;
                carDetails.SeaterType = CarVm.CarSeaterType;
                carDetails.PetroType = CarVm.CarFuelType;
                carDetails.WheelDriveType = CarVm.CarDriveTrainType;
                carDetails.CarSpecNames = CarVm.Specs;
                carDetails.Description = CarVm.Desc;
                carDetails.InsuranceExpiredAt = CarVm.InsuranceExpiredAt;
                carDetails.InsuranceProvider = CarVm.InsuranceProvider;
                carDetails.RoadTaxExpiredAt = CarVm.RoadTaxExpiredAt;
                carDetails.SumInsuredValue = CarVm.SumInsured;
                carDetails.IsUpdate = true;
            }
            // The DTO becomes the init data of OwnerCarDetails2PageModel. The press flag is
            // restored only after the push completes.
            await CoreMethods.PushPageModel<OwnerCarDetails2PageModel>(carDetails);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Offers the years from the current one back to twenty years earlier, newest first.
        /// </summary>
        private async Task PopYearAsync()
        {
            if(!IsPressEnabled)
                return;

            IsPressEnabled = false;
            List<SelectionModel> selectionModel =new List<SelectionModel>();

            // With the current year as Y this is Y-20. The inclusive loop below gives 21 entries,
            // Y down to Y-20, even though IsValidate accepts only Y back to Y-10.
            var yearTwentyYearsAgo = DateTime.Now.AddYears(-20).Year;
            for (int year = DateTime.Now.Year; year >= yearTwentyYearsAgo; year--)
            {
                var row = new SelectionModel
                {
                    Value = year.ToString()
                };
                selectionModel.Add(row);
            }
            // The current YearManufacture is passed so the popup can mark it. An empty result
            // keeps the previous year.
            var val = await PopupUtils.ShowSelectListPopupAsync(selectionModel, AppResources.SelectYear,YearManufacture);
            if (!string.IsNullOrEmpty(val))
            {
                YearManufacture = val;
                YearManufactureError = null;
            }

            IsPressEnabled = true;

        }

        /// <summary>
        /// Offers a fixed list of body type labels and stores the one picked.
        /// </summary>
        private async Task PopCarBodyTypeAsync()
        {
            if (!IsPressEnabled)
                return;
            
            IsPressEnabled = false;
            
            // List Body Type Based on the carservice's enum
            // CarBodyTypeEnum
            List<SelectionModel> carBodyTypeSelection = new List<SelectionModel>
            {
                new SelectionModel
                {
                    // Each label must equal, after lowercasing, a case in
                    // GetCarBodyTypeEnumByString. A new label without a matching case would be
                    // sent as Unknown.
                    Value = "Coupe",
                },
                new SelectionModel
                {
                    Value = "Hatchback",
                },
                new SelectionModel
                {
                    Value = "MPV",
                },
                new SelectionModel
                {
                    Value = "Sedan",
                },
                new SelectionModel
                {
                    Value = "SUV",
                },
                new SelectionModel
                {
                    Value = "Bus",
                },
                new SelectionModel
                {
                    Value = "Lorry",
                },
                new SelectionModel
                {
                    Value = "Pick up truck",
                },
                new SelectionModel
                {
                    Value = "Van",
                }
            };
            // An empty result from the popup leaves CarBodyType and its error unchanged.
            var val = await PopupUtils.ShowSelectListPopupAsync(carBodyTypeSelection, AppResources.SelectCarBodyType,CarBodyType);
            if (!string.IsNullOrEmpty(val))
            {
                CarBodyType = val;
                CarBodyTypeError = null;
            }
            IsPressEnabled = true;

        }

        /// <summary>
        /// Lists every loaded brand name and stores the one picked.
        /// </summary>
        private async Task PopCarBrandAsync()
        {
            if (!IsPressEnabled)
                return;
            
            IsPressEnabled = false;
            // The model is cleared as soon as the popup opens, even if the same brand is picked
            // again or the popup is dismissed, because the model list depends on the brand.
            if (!string.IsNullOrEmpty(CarModel))
                CarModel = "";
            
            List<SelectionModel> carBrandList =new List<SelectionModel>();
            
            foreach (var item in Brands)
            {
                var row = new SelectionModel
                {
                    Value = item.BrandName
                };
                carBrandList.Add(row);
            }

            // If the catalogue is still empty the popup gets no rows. An empty result keeps
            // CarBrand unchanged.
            var val = await PopupUtils.ShowSelectListPopupAsync(carBrandList, AppResources.SelectCarBrand,CarBrand);
            if (!string.IsNullOrEmpty(val))
            {
                CarBrand = val;
                CarBrandError = null;
            }
            IsPressEnabled = true;

        }

        /// <summary>
        /// Replaces Brands with the service result. Because of the emptiness check, a call made
        /// while brands are present makes no request.
        /// </summary>
        private async Task LoadAllBrand()
        {
            //load only if the list is empty
            if (Brands.Count == 0)
                Brands = await _carService.GetAllCarBrandAndModel();
        }
        
        //Convert string to Body Type Enum
        private CarBodyTypeEnum GetCarBodyTypeEnumByString(string bodyType)
        {
            // Matching is on the lowercased text, so "Pick up truck" and "SUV" from the body type
            // picker map to PickupTruck and SUV. The caller has already ensured the text is not
            // empty.
            switch (bodyType.ToLower())
            {
                case "suv":
                    return CarBodyTypeEnum.SUV;
                case "sedan":
                    return CarBodyTypeEnum.Sedan;
                case "mpv":
                    return CarBodyTypeEnum.MPV;
                case "hatchback":
                    return CarBodyTypeEnum.Hatchback;
                case "coupe":
                    return CarBodyTypeEnum.Coupe;
                case "bus":
                    return CarBodyTypeEnum.Bus;
                case "lorry":
                    return CarBodyTypeEnum.Lorry;
                case "pick up truck":
                    return CarBodyTypeEnum.PickupTruck;
                case "van":
                    return CarBodyTypeEnum.Van;
                // Any text that is not one of the nine picker labels, such as a different body
                // type name from CarVm, maps to Unknown.
                default:
                    return CarBodyTypeEnum.Unknown;
            }
        }

    }
}
