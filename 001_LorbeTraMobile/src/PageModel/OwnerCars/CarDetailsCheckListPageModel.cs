/*
 * Shows a checklist for one car and opens the page that edits each part of it. Init takes a
 * CarViewModel and keeps it in CarVm. The rejection reason is shown as the documents error. Each
 * of the three commands runs a navigation method that pushes a page model with data from CarVm.
 * All three methods share the base IsPressEnabled flag, so only one navigation runs at a time.
 * Which upload page opens depends on how many document URLs the car already has.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.OwnerCars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class CarDetailsCheckListPageModel : BasePageModel
    {
        #region Commands

        private ICommand _goRoadTaxDetailsCommand;
        public ICommand GoRoadTaxDetailsCommand
        {
            get => _goRoadTaxDetailsCommand;
            set
            {
                // Commands are compared with Equals, so assigning the instance already held raises
                // no change notification; every setter in this class follows the same pattern.
                if (Equals(_goRoadTaxDetailsCommand, value)) return;

                _goRoadTaxDetailsCommand = value;
                RaisePropertyChanged(nameof(GoRoadTaxDetailsCommand));
            }
        }

        private ICommand _goCarDocumentsCommand;
        public ICommand GoCarDocumentsCommand
        {
            get => _goCarDocumentsCommand;
            set
            {
                if (Equals(_goCarDocumentsCommand, value)) return;

                _goCarDocumentsCommand = value;
                RaisePropertyChanged(nameof(GoCarDocumentsCommand));
            }
        }

        private ICommand _goCarDetailsCommand;
        public ICommand GoCarDetailsCommand
        {
            get => _goCarDetailsCommand;
            set
            {
                if (Equals(_goCarDetailsCommand, value)) return;

                _goCarDetailsCommand = value;
                RaisePropertyChanged(nameof(GoCarDetailsCommand));
            }
        }

        #endregion

        #region Binding Properties

        private string _carDetailsError;
        public string CarDetailsError
        {
            get => _carDetailsError;
            set
            {
                // With an ordinal comparison, a change in letter case alone still counts as a
                // change and notifies the view.
                if (string.Equals(_carDetailsError, value, StringComparison.Ordinal)) return;

                _carDetailsError = value;
                RaisePropertyChanged(nameof(CarDetailsError));
            }
        }

        private string _roadTaxCarInsuError;
        public string RoadTaxCarInsuError
        {
            get => _roadTaxCarInsuError;
            set
            {
                if (string.Equals(_roadTaxCarInsuError, value, StringComparison.Ordinal)) return;

                _roadTaxCarInsuError = value;
                RaisePropertyChanged(nameof(RoadTaxCarInsuError));
            }
        }

        private string _documentError;
        public string DocumentError
        {
            get => _documentError;
            set
            {
                if (string.Equals(_documentError, value, StringComparison.Ordinal)) return;

                _documentError = value;
                RaisePropertyChanged(nameof(DocumentError));
            }
        }

        /// <summary>
        /// CarVm is the car Init receives, and it is passed unchanged to the pages this checklist
        /// opens; the navigation methods read its members directly, so they assume Init was given a
        /// CarViewModel.
        /// </summary>
        private CarViewModel _carVm;
        public CarViewModel CarVm
        {
            get => _carVm;
            set
            {
                if (Equals(_carVm, value)) return;

                _carVm = value;
                RaisePropertyChanged(nameof(CarVm));
            }
        }

        #endregion
        public CarDetailsCheckListPageModel()
        {
            // Each Command starts its task without awaiting it, so a second tap can arrive
            // mid-navigation; the IsPressEnabled guard inside each method is what turns that tap
            // away.
            GoRoadTaxDetailsCommand = new Command(async () => await GoRoadTaxDetailsAsync());
            GoCarDocumentsCommand = new Command(async () => await GoCarDocumentsAsync());
            GoCarDetailsCommand = new Command(async () => await GoCarDetailsAsync());
        }

        #region Overrides

        public override void Init(object initData)
        {
            base.Init(initData);

            // Any other initData leaves CarVm and DocumentError as they were, which is null on a
            // new instance.
            if (initData is CarViewModel carVm)
            {
                CarVm = carVm;
                DocumentError = carVm.RejectReason;
            }
        }

        #endregion

        #region Commands

        private async Task GoCarDetailsAsync()
        {
            // Clearing the flag before the push and setting it again after the await makes taps
            // that arrive while the push is pending return here immediately.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<OwnerCarDetails1PageModel>(CarVm);

            IsPressEnabled = true;
        }

        private async Task GoCarDocumentsAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // A missing list or fewer than three URLs opens the first upload page, and three or
            // more open the second; for example, a list of 2 URLs goes to
            // OwnerUploadDocument1PageModel.
            if (CarVm.DocumentUrlList == null || CarVm.DocumentUrlList.Count < 3)
            {
                await CoreMethods.PushPageModel<OwnerUploadDocument1PageModel>(CarVm);
            }
            else
            {
                await CoreMethods.PushPageModel<OwnerUploadDocument2PageModel>(CarVm);
            }

            IsPressEnabled = true;
        }

        private async Task GoRoadTaxDetailsAsync()
        {
            // Unlike the other two commands, this one sends a new AddCarDTO copied from CarVm
            // rather than CarVm itself, with IsUpdate set to true and a null CurrentMileage sent
            // as 0.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // The road tax step saves the whole car, so it takes the car's details as the details steps hand them on.
            await CoreMethods.PushPageModel<OwnerCarDetails3PageModel>(new DTO.CarOwner.AddCarDTO
            {
                ModelId = CarVm.CarBrandId, Year = CarVm.Year, PlateNumber = CarVm.CarNumberPlate, CurrentMileage = CarVm.CurrentMileage ?? 0,
                CarBodyTypeEnum = CarVm.BodyType, Transmission = CarVm.CarTransmissionType, SeaterType = CarVm.CarSeaterType,
                PetroType = CarVm.CarFuelType, WheelDriveType = CarVm.CarDriveTrainType, CarSpecNames = CarVm.Specs, Description = CarVm.Desc,
                InsuranceExpiredAt = CarVm.InsuranceExpiredAt, InsuranceProvider = CarVm.InsuranceProvider, RoadTaxExpiredAt = CarVm.RoadTaxExpiredAt,
                SumInsuredValue = CarVm.SumInsured, IsHourly = CarVm.IsHourly, IsDaily = CarVm.IsDaily, IsRushHourBooking = CarVm.IsRushHourBooking, IsUpdate = true,
            });

            IsPressEnabled = true;
        }

        #endregion
    }
}
