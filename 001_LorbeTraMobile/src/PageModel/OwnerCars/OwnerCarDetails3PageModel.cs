/*
 * Collects a car's road tax expiry, insurance provider, insurance expiry and sum insured as one
 * step of a car entry flow built around an AddCarDTO. Init keeps the DTO handed in from the
 * previous page, and on first appearance an update prefills the text fields from it. The provider
 * is picked from a popup list, and two matching switches translate between display names and the
 * enum. GoFourthPageCommand validates the text fields, writes the parsed values into the DTO,
 * submits it through the car owner service, and on a returned id pushes the document upload page
 * with that id. IsPressEnabled is checked and cleared by both commands, so a second tap while one
 * is running is ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class OwnerCarDetails3PageModel: BasePageModel
    {
        /// <summary>
        /// Used only by SaveCar, which submits the filled DTO and gets back the new car's id, or
        /// null.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;

        /// <summary>
        /// Built once in the constructor to run GoFourthPageAsync; like every property here, the
        /// setter raises change notification only when the value actually differs.
        /// </summary>
        public ICommand GoFourthPageCommand
        {
            get { return _goFourthPageCommand; }
            set
            {
                if (Equals(_goFourthPageCommand, value))
                    return;
                _goFourthPageCommand = value;
                RaisePropertyChanged("GoFourthPageCommand");
            }
        }

        /// <summary>
        /// Built once in the constructor to open the provider selection popup through
        /// PopCarInsuranceAsync.
        /// </summary>
        public ICommand PopCarInsuranceCommand
        {
            get { return _popCarInsuranceCommand; }
            set
            {
                if (Equals(_popCarInsuranceCommand, value))
                    return;
                _popCarInsuranceCommand = value;
                RaisePropertyChanged("PopCarInsuranceCommand");
            }
        }

        /// <summary>
        /// Parsed road tax date, written only by IsValidate after every check passes; SaveCar
        /// copies it into the DTO. Validation reads the text in DisplayExpiryDate, not this value.
        /// </summary>
        public DateTime RoadTaxExpiryDate
        {
            get => _roadTaxExpiryDate;
            set
            {
                if (Equals(_roadTaxExpiryDate, value))
                    return;
                _roadTaxExpiryDate = value;
                RaisePropertyChanged("RoadTaxExpiryDate");
            }
        }

        /// <summary>
        /// Road tax expiry as dd/MM/yyyy text, which is the exact format IsValidate parses, e.g.
        /// "05/03/2030" becomes 5 March 2030. Because formatting and parsing both use the current
        /// culture, the "/" stands for that culture's date separator on both sides.
        /// </summary>
        public string DisplayExpiryDate
        {
            get => _displayExpiryDate;
            set
            {
                if (Equals(_displayExpiryDate, value))
                    return;
                _displayExpiryDate = value;
                RaisePropertyChanged("DisplayExpiryDate");
            }
        }

        /// <summary>
        /// Parsed insurance date, set only by IsValidate on success and copied into the DTO by
        /// SaveCar.
        /// </summary>
        public DateTime CarInsuranceExpiryDate
        {
            get => _carInsuranceExpiryDate;
            set
            {
                if (Equals(_carInsuranceExpiryDate, value))
                    return;
                _carInsuranceExpiryDate = value;
                RaisePropertyChanged("CarInsuranceExpiryDate");
            }
        }

        /// <summary>
        /// Insurance expiry as dd/MM/yyyy text; it is prefilled on update and parsed by IsValidate.
        /// </summary>
        public string DisplayCarInsuranceExpiryDate
        {
            get => _displayInsuranceExpiryDate;
            set
            {
                if (Equals(_displayInsuranceExpiryDate, value))
                    return;
                _displayInsuranceExpiryDate = value;
                RaisePropertyChanged("DisplayCarInsuranceExpiryDate");
            }
        }

        /// <summary>
        /// Holds a provider display name, not the enum. SaveCar converts it with
        /// GetInsuranceProvideEnumByString, so any name that is not one of the switch cases is
        /// saved as Unknown.
        /// </summary>
        public string CarInsuranceProvider
        {
            get => _displayCarInsuranceProvider;
            set
            {
                if (Equals(_displayCarInsuranceProvider, value))
                    return;
                _displayCarInsuranceProvider = value;
                RaisePropertyChanged("CarInsuranceProvider");
            }
        }

        /// <summary>
        /// Parsed sum insured, assigned only when IsValidate succeeds.
        /// </summary>
        public decimal SumInsuredValue
        {
            get => _sumInsuredValue;
            set
            {
                if (Equals(_sumInsuredValue, value))
                    return;
                _sumInsuredValue = value;
                RaisePropertyChanged("SumInsuredValue");
            }
        }

        /// <summary>
        /// Sum insured as text; on update it is prefilled with "0.00" formatting, e.g. 1500 becomes
        /// "1500.00".
        /// </summary>
        public string DisplaySumInsuredValue
        {
            get => _displaySumInsuredValue;
            set
            {
                if (Equals(_displaySumInsuredValue, value))
                    return;
                _displaySumInsuredValue = value;
                RaisePropertyChanged("DisplaySumInsuredValue");
            }
        }

        /// <summary>
        /// Receives the message for a missing provider or insurance date, a bad or past insurance
        /// date, or a bad sum insured; picking a provider in the popup clears it.
        /// </summary>
        public string CarInsuranceError
        {
            get => _carInsuranceError;
            set
            {
                if (Equals(_carInsuranceError, value))
                    return;
                _carInsuranceError = value;
                RaisePropertyChanged("CarInsuranceError");
            }
        }

        /// <summary>
        /// Receives the message for a missing, unparseable or past road tax date.
        /// </summary>
        public string RoadTaxError
        {
            get => _roadTaxError;
            set
            {
                if (Equals(_roadTaxError, value))
                    return;
                _roadTaxError = value;
                RaisePropertyChanged("RoadTaxError");
            }
        }

        public string SumInsuredError
        {
            get => _sumInsuredError;
            set
            {
                if (Equals(_sumInsuredError, value))
                    return;
                _sumInsuredError = value;
                RaisePropertyChanged("SumInsuredError");
            }
        }
        private ICommand _goFourthPageCommand;
        private ICommand _popCarInsuranceCommand;
        private DateTime _roadTaxExpiryDate;
        private string _displayExpiryDate;
        private DateTime _carInsuranceExpiryDate;
        private string _displayInsuranceExpiryDate;
        private string _displayCarInsuranceProvider;
        private decimal _sumInsuredValue;
        private string _displaySumInsuredValue;
        private string _carInsuranceError;
        private string _roadTaxError;
        private string _sumInsuredError;
        /// <summary>
        /// The DTO shared across steps: ViewIsAppearing reads it to prefill and SaveCar writes the
        /// validated values into it before submitting. ViewIsAppearing reads it with no null check,
        /// so Init must have received an AddCarDTO before the page appears.
        /// </summary>
        private AddCarDTO _dto;

        public OwnerCarDetails3PageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            GoFourthPageCommand = new Command(async () => await GoFourthPageAsync());
            PopCarInsuranceCommand = new Command(async () => await PopCarInsuranceAsync());
        }

        /// <summary>
        /// Only an AddCarDTO is kept; any other init data leaves _dto as it was.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is AddCarDTO addCarDto)
            {
                _dto = addCarDto;
            }
        }

        /// <summary>
        /// Runs each time the page appears, but IsFirstLoad limits prefilling to the first
        /// appearance, so coming back to this page does not overwrite fields the user has edited.
        /// For a new car the fields start empty.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                if (_dto.IsUpdate)
                {
                    await Utilities.PopupUtils.ShowLoadingPopupAsync("Loading...");
                    DisplayExpiryDate = _dto.RoadTaxExpiredAt.ToString("dd/MM/yyyy");
                    DisplayCarInsuranceExpiryDate = _dto.InsuranceExpiredAt.ToString("dd/MM/yyyy");
                    DisplaySumInsuredValue = _dto.SumInsuredValue.ToString("0.00");
                    // The stored enum is turned back into the display name that the popup list and
                    // the save mapping both use.
                    CarInsuranceProvider = GetDisplayInsuranceProvider(_dto.InsuranceProvider);
                    await Utilities.PopupUtils.HideLoadingPopupAsync();
                }
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, setting one error message and
        /// returning false. The typed properties are assigned only after every check passes, so
        /// SaveCar never sees a half-validated set.
        /// </summary>
        private bool IsValidate()
        {
            if (string.IsNullOrEmpty(DisplayExpiryDate))
            {
                RoadTaxError = AppResources.FillinRequiredField;
                return false;
            }
            // Both insurance fields are required before any date is parsed, so an empty road tax
            // date is reported ahead of a missing provider.
            if (string.IsNullOrEmpty(CarInsuranceProvider) || string.IsNullOrEmpty(DisplayCarInsuranceExpiryDate))
            {
                CarInsuranceError = AppResources.FillinRequiredField;
                return false;
            }
            // A null format provider means the current culture. Text that is not exactly two-digit
            // day, two-digit month and four-digit year, such as "5/3/2030", fails and sets
            // InvalidDate.
            if (!DateTime.TryParseExact(DisplayExpiryDate, "dd/MM/yyyy", null, DateTimeStyles.None, out var expiryDate))
            {
                RoadTaxError = AppResources.InvalidDate;
                return false;
            }
            // The parsed date is midnight, and it is compared with the current date and time. A
            // road tax expiring today is therefore already counted as expired; only tomorrow or
            // later passes.
            if (expiryDate <= DateTime.Now)
            {
                RoadTaxError = AppResources.ExpiredRoadTax;
                return false;
            }
            if (!DateTime.TryParseExact(DisplayCarInsuranceExpiryDate, "dd/MM/yyyy", null, DateTimeStyles.None,
                out var carInsuranceDate))
            {
                CarInsuranceError = AppResources.InvalidCarInsuranceDate;
                return false;
            }
            // The same midnight comparison applies here: an insurance expiring today is rejected
            // as expired.
            if (carInsuranceDate <= DateTime.Now)
            {
                CarInsuranceError = AppResources.CarInsuranceDateExpired;
                return false;
            }
            if (string.IsNullOrEmpty(DisplaySumInsuredValue))
            {
                CarInsuranceError = AppResources.InvalidSumInsuredValue;
                return false;
            }
            // The text is parsed with the current culture, so in an English culture "1,500.50"
            // becomes 1500.50, while letters or an empty value fail.
            if (!decimal.TryParse(DisplaySumInsuredValue, out var sumInsuredValue))
            {
                CarInsuranceError = AppResources.InvalidSumInsuredValue;
                return false;
            }
            // Only an exact zero is rejected at this point, so "0.00" fails and "1500" passes.
            if (sumInsuredValue == decimal.Zero)
            {
                CarInsuranceError = AppResources.InvalidSumInsuredValue;
                return false;
            }
            SumInsuredValue = sumInsuredValue;
            RoadTaxExpiryDate = expiryDate;
            CarInsuranceExpiryDate = carInsuranceDate;
            return true;
        }

        /// <summary>
        /// The IsPressEnabled guard stops a second popup from opening while one is showing. Each
        /// Value in this list must match a case in GetInsuranceProvideEnumByString exactly, or the
        /// chosen provider is saved as Unknown.
        /// </summary>
        private async Task PopCarInsuranceAsync()
        {
            if (!IsPressEnabled)return;
            IsPressEnabled = false;
            var items = new List<SelectionModel>
            {
                new SelectionModel{Value = "AIA Malaysia"},
                new SelectionModel{Value = "AIG Malaysia"},
                new SelectionModel{Value = "AXA Affin Insurance Malaysia"},
                new SelectionModel{Value = "Allianz Malaysia"},
                new SelectionModel{Value = "AmGeneral Insurance"},
                new SelectionModel{Value = "Anika Insurance Brokers"},
                new SelectionModel{Value = "Berjaya Sompo Insurance"},
                new SelectionModel{Value = "Chubb Insurance"},
                new SelectionModel{Value = "Etiqa Malaysia"},
                new SelectionModel{Value = "Great Eastern"},
                new SelectionModel{Value = "HSBC"},
                new SelectionModel{Value = "Hong Leong Assurance (HLA)"},
                new SelectionModel{Value = "Kurnia Insurance"},
                new SelectionModel{Value = "Liberty Insurance Malaysia"},
                new SelectionModel{Value = "Lonpac Insurance"},
                new SelectionModel{Value = "MPI Generali"},
                new SelectionModel{Value = "MSIG Malaysia"},
                new SelectionModel{Value = "The Pacific Insurance Berhad"},
                new SelectionModel{Value = "Pacific & Orient Insurance"},
                new SelectionModel{Value = "Progressive Insurance"},
                new SelectionModel{Value = "QBE Insurance"},
                new SelectionModel{Value = "RHB Insurance"},
                new SelectionModel{Value = "Takaful Malaysia"},
                new SelectionModel{Value = "Takaful Ikhlas"},
                new SelectionModel{Value = "Tokio Marine"},
                new SelectionModel{Value = "Tune Insurance"},
                new SelectionModel{Value = "Zurich Malaysia"}
            };
            // The current provider name is passed in with the list and the localized title.
            var carInsurance = await Utilities.PopupUtils.ShowSelectListPopupAsync(items, AppResources.SelectInsuranceProvider,
                                CarInsuranceProvider);
            // A null or empty result leaves the current provider and any error as they were.
            if (!string.IsNullOrEmpty(carInsurance))
            {
                CarInsuranceProvider = carInsurance;
                CarInsuranceError = null;
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Matching is exact and case-sensitive on the popup display names. Null or any other text
        /// falls to default and yields Unknown.
        /// </summary>
        private Enum.InsuranceProvider GetInsuranceProvideEnumByString(string provider)
        {
            switch (provider)
            {
                case "AIA Malaysia":
                    return Enum.InsuranceProvider.AIA;
                case "AIG Malaysia":
                    return Enum.InsuranceProvider.AIG;
                case "AXA Affin Insurance Malaysia":
                    return Enum.InsuranceProvider.Affin;
                case "Allianz Malaysia":
                    return Enum.InsuranceProvider.Allianz;
                case "AmGeneral Insurance":
                    return Enum.InsuranceProvider.AmGeneral;
                case "Anika Insurance Brokers":
                    return Enum.InsuranceProvider.Anika;
                case "Berjaya Sompo Insurance":
                    return Enum.InsuranceProvider.BerjayaSompo;
                case "Chubb Insurance":
                    return Enum.InsuranceProvider.Chubb;
                case "Etiqa Malaysia":
                    return Enum.InsuranceProvider.Etiqa;
                case "Great Eastern":
                    return Enum.InsuranceProvider.GreatEastern;
                case "HSBC":
                    return Enum.InsuranceProvider.HSBC;
                case "Hong Leong Assurance (HLA)":
                    return Enum.InsuranceProvider.HongLeong;
                case "Kurnia Insurance":
                    return Enum.InsuranceProvider.Kurnia;
                case "Liberty Insurance Malaysia":
                    return Enum.InsuranceProvider.Liberty;
                case "Lonpac Insurance":
                    return Enum.InsuranceProvider.Lonpac;
                case "MPI Generali":
                    return Enum.InsuranceProvider.MPI;
                case "MSIG Malaysia":
                    return Enum.InsuranceProvider.MSIG;
                case "The Pacific Insurance Berhad":
                    return Enum.InsuranceProvider.ThePacific;
                case "Pacific & Orient Insurance":
                    return Enum.InsuranceProvider.PacificAndOrient;
                case "Progressive Insurance":
                    return Enum.InsuranceProvider.Progressive;
                case "QBE Insurance":
                    return Enum.InsuranceProvider.QBE;
                case "RHB Insurance":
                    return Enum.InsuranceProvider.RHB;
                case "Takaful Malaysia":
                    return Enum.InsuranceProvider.Takaful;
                case "Takaful Ikhlas":
                    return Enum.InsuranceProvider.TakafulIkhlas;
                case "Tokio Marine":
                    return Enum.InsuranceProvider.TokioMarine;
                case "Tune Insurance":
                    return Enum.InsuranceProvider.Tune;
                case "Zurich Malaysia":
                    return Enum.InsuranceProvider.Zurich;
                default:
                    return Enum.InsuranceProvider.Unknown;
            }
        }

        /// <summary>
        /// The inverse of GetInsuranceProvideEnumByString for prefilling. Unknown or an unlisted
        /// value gives "Unknown", which is not in the popup list but is non-empty, so it passes
        /// IsValidate and maps back to Unknown on save.
        /// </summary>
        private string GetDisplayInsuranceProvider(Enum.InsuranceProvider provider)
        {
            switch (provider)
            {
                case Enum.InsuranceProvider.AIA:
                    return "AIA Malaysia";
                case Enum.InsuranceProvider.AIG:
                    return "AIG Malaysia";
                case Enum.InsuranceProvider.Affin:
                    return "AXA Affin Insurance Malaysia";
                case Enum.InsuranceProvider.Allianz:
                    return "Allianz Malaysia";
                case Enum.InsuranceProvider.AmGeneral:
                    return "AmGeneral Insurance";
                case Enum.InsuranceProvider.Anika:
                    return "Anika Insurance Brokers";
                case Enum.InsuranceProvider.BerjayaSompo:
                    return "Berjaya Sompo Insurance";
                case Enum.InsuranceProvider.Chubb:
                    return "Chubb Insurance";
                case Enum.InsuranceProvider.Etiqa:
                    return "Etiqa Malaysia";
                case Enum.InsuranceProvider.GreatEastern:
                    return "Great Eastern";
                case Enum.InsuranceProvider.HSBC:
                    return "HSBC";
                case Enum.InsuranceProvider.HongLeong:
                    return "Hong Leong Assurance (HLA)";
                case Enum.InsuranceProvider.Kurnia:
                    return "Kurnia Insurance";
                case Enum.InsuranceProvider.Liberty:
                    return "Liberty Insurance Malaysia";
                case Enum.InsuranceProvider.Lonpac:
                    return "Lonpac Insurance";
                case Enum.InsuranceProvider.MPI:
                    return "MPI Generali";
                case Enum.InsuranceProvider.MSIG:
                    return "MSIG Malaysia";
                case Enum.InsuranceProvider.ThePacific:
                    return "The Pacific Insurance Berhad";
                case Enum.InsuranceProvider.PacificAndOrient:
                    return "Pacific & Orient Insurance";
                case Enum.InsuranceProvider.Progressive:
                    return "Progressive Insurance";
                case Enum.InsuranceProvider.QBE:
                    return "QBE Insurance";
                case Enum.InsuranceProvider.RHB:
                    return "RHB Insurance";
                case Enum.InsuranceProvider.Takaful:
                    return "Takaful Malaysia";
                case Enum.InsuranceProvider.TakafulIkhlas:
                    return "Takaful Ikhlas";
                case Enum.InsuranceProvider.TokioMarine:
                    return "Tokio Marine";
                case Enum.InsuranceProvider.Tune:
                    return "Tune Insurance";
                case Enum.InsuranceProvider.Zurich:
                    return "Zurich Malaysia";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Copies the typed properties that IsValidate set, so it must be called only after
        /// IsValidate returns true. The DTO is submitted through AddNewCar whether or not IsUpdate
        /// is set, and the loading popup covers the call.
        /// </summary>
        private async Task<int?> SaveCar()
        {
            _dto.InsuranceExpiredAt = CarInsuranceExpiryDate;
            _dto.RoadTaxExpiredAt = RoadTaxExpiryDate;
            _dto.InsuranceProvider = GetInsuranceProvideEnumByString(CarInsuranceProvider);
            _dto.SumInsuredValue = SumInsuredValue;
            await Utilities.PopupUtils.ShowLoadingPopupAsync("Loading...");
            var carId = await _carOwnerService.AddNewCar(_dto);
            await Utilities.PopupUtils.HideLoadingPopupAsync();
            return carId;
        }

        /// <summary>
        /// Validation runs before IsPressEnabled is cleared, so a failed check leaves the button
        /// usable for another try. When SaveCar returns no id, the page stays put and presses are
        /// enabled again.
        /// </summary>
        private async Task GoFourthPageAsync()
        {
            if (!IsPressEnabled)return;
            if (!IsValidate())return;
            IsPressEnabled = false;
            var carId = await SaveCar();
            if (carId.HasValue)
            {
                // The new car id becomes the init data of the upload page.
                await CoreMethods.PushPageModel<OwnerUploadDocument1PageModel>(carId);
            }
            IsPressEnabled = true;
        }
    }
}
