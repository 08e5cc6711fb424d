/*
 * Backs the owner's list of their own cars. It loads the cars from ICarOwnerService, maps each
 * into a CarViewModel with a status label, and sends a tapped car to the page for its next
 * unfinished registration step. Each time the view appears it starts a load if online, then reads
 * the user profile to set IsProfileVerified, which AddNewCarAsync checks before it lets the owner
 * add a car. IsPressEnabled is shared by the tap and add handlers so that a second navigation
 * cannot start while one is being awaited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Services;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars.Enum;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class OwnerCarListPageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;
        private readonly IAuthService _authService;

        /// <summary>
        /// Each command property raises PropertyChanged only when a different instance is assigned;
        /// the constructor assigns all four once.
        /// </summary>
        private ICommand _loadOwnCarCommand;
        public ICommand LoadOwnCarCommand
        {
            get => _loadOwnCarCommand;
            set
            {
                if (Equals(_loadOwnCarCommand, value))
                    return;

                _loadOwnCarCommand = value;
                RaisePropertyChanged();
            }
        }

        private ICommand _addNewCarCommand;
        public ICommand AddNewCarCommand
        {
            get => _addNewCarCommand;
            set
            {
                if (Equals(_addNewCarCommand, value))
                    return;

                _addNewCarCommand = value;
                RaisePropertyChanged();
            }
        }

        private ICommand _selectCarCommand;
        public ICommand SelectCarCommand
        {
            get => _selectCarCommand;
            set
            {
                if (Equals(_selectCarCommand, value))
                    return;

                _selectCarCommand = value;
                RaisePropertyChanged();
            }
        }

        private ICommand _refreshCommand;
        public ICommand RefreshCommand
        {
            get => _refreshCommand;
            set
            {
                if (Equals(_refreshCommand, value))
                    return;

                _refreshCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each load clears the current collection, then assigns a new collection built from the
        /// fetched cars.
        /// </summary>
        public ObservableCollection<CarViewModel> Cars
        {
            get => _cars;
            set
            {
                if (Equals(Cars, value))
                {
                    return;
                }

                _cars = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// SelectCarAsync resets this to null after navigating. The setter ignores an equal value,
        /// so without the reset, picking the same car again would not count as a change.
        /// </summary>
        private CarViewModel _selectedCar;
        public CarViewModel SelectedCar
        {
            get => _selectedCar;
            set
            {
                if (Equals(_selectedCar, value))
                {
                    return;
                }

                _selectedCar = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set true at the start of LoadOwnCarAsync and false at its end. RefreshAsync also clears
        /// it when offline so the refresh indicator does not stay on.
        /// </summary>
        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Stays false until CheckIsVerified reads a non-null profile; a null profile leaves the
        /// previous value in place.
        /// </summary>
        private bool _isProfileVerified;
        public bool IsProfileVerified
        {
            get => _isProfileVerified;
            set
            {
                if (_isProfileVerified == value)
                    return;

                _isProfileVerified = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<CarViewModel> _cars = new ObservableCollection<CarViewModel>();

        public OwnerCarListPageModel(ICarOwnerService carOwnerService, IAuthService authService)
        {
            _carOwnerService = carOwnerService;
            _authService = authService;

            // Each command wraps an async method, and Execute does not wait for that method to
            // finish.
            LoadOwnCarCommand = new Command(async () => await LoadOwnCarAsync());
            AddNewCarCommand = new Command(async () => await AddNewCarAsync());
            SelectCarCommand = new Command(async () => await SelectCarAsync());
            RefreshCommand = new Command(async () => await RefreshAsync());
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Loads only when online; offline, the list keeps whatever it last showed.
            if (HasInternetAccess)
            {
                LoadOwnCarCommand.Execute(null);
            }
            // Runs alongside the load, because LoadOwnCarCommand.Execute returns as soon as the
            // load first awaits the service.
            await CheckIsVerified();
        }

        private async Task CheckIsVerified()
        {
            var userProfile = await _authService.GetUserProfile();

            if (userProfile != null)
            {
                IsProfileVerified = userProfile.IsVerified;
            }
        }

        /// <summary>
        /// Sends the tapped car to its earliest unfinished step. A rejected car goes to the
        /// checklist with the whole CarViewModel. Missing documents, missing photos and missing OTP
        /// verification each go to their own page with only the car Id. An approved car goes to the
        /// listing editor. A pending car with documents, photos and OTP done matches no branch, so
        /// nothing is pushed and only the selection is cleared.
        /// </summary>
        private async Task SelectCarAsync()
        {
            if (SelectedCar == null)
                return;

            // Drops taps while an earlier navigation from this page is still awaited; the flag is
            // restored only after the push completes.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            // Rejected is checked before documents here, unlike in SetStatusTextandDescription. So
            // a rejected car with no documents is labelled PendingCompletion but opens the
            // checklist page.
            if (SelectedCar.Status == CarReviewStatus.Rejected)
            {
                await CoreMethods.PushPageModel<CarDetailsCheckListPageModel>(SelectedCar, false, true);
            }
            else if (SelectedCar.DocumentUrlList == null || SelectedCar.DocumentUrlList.Count == 0)
            {
                await CoreMethods.PushPageModel<OwnerUploadDocument1PageModel>(SelectedCar.Id, false, true);
            }
            else if (SelectedCar.ImageUrlList == null || SelectedCar.ImageUrlList.Count == 0)
            {
                await CoreMethods.PushPageModel<OwnerUploadDocument2PageModel>(SelectedCar.Id, false, true);
            }
            else if (!SelectedCar.IsOTPVerified)
            {
                await CoreMethods.PushPageModel<OwnerOTPPageModel>(SelectedCar.Id, false, true);
            }
            else if (SelectedCar.Status == CarReviewStatus.Approved)
            {
                await CoreMethods.PushPageModel<OwnerEditListingPageModel>(SelectedCar, false, true);
            }

            SelectedCar = null;
            IsPressEnabled = true;
        }

        /// <summary>
        /// When offline, clears both busy flags and shows the connectivity message instead of
        /// loading.
        /// </summary>
        private async Task RefreshAsync()
        {
            if (HasInternetAccess)
            {
                LoadOwnCarCommand.Execute(null);
            }
            else
            {
                IsLoading = false;
                IsRefreshing = false;
                ShowInternetIssue();
            }
        }

        private async Task AddNewCarAsync()
        {
            if (!IsPressEnabled)
                return;

            // An unverified owner gets an alert and is sent to the verification page with true as
            // its init data; this path returns without touching IsPressEnabled.
            if (!IsProfileVerified)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.Alert, AppResources.PleaseCompleteKYCToProceed, "Ok");
                await CoreMethods.PushPageModel<Auth.VerifyInfoPageModel>(true, false, true);
                return;
            }

            IsPressEnabled = false;

            // Passes null as init data, so the details page starts without an existing car.
            await CoreMethods.PushPageModel<OwnerCarDetails1PageModel>(null, false, true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Fetches the owner's cars, sorts them, maps each into a CarViewModel and publishes the
        /// result. PageState becomes Empty when no cars result and None otherwise.
        /// </summary>
        private async Task LoadOwnCarAsync()
        {
            Cars.Clear();
            IsRefreshing = true;
            PageState = State.Loading;

            var carList = new List<CarViewModel>();

            var ownCarList = await _carOwnerService.GetOwnerCars();

            if (ownCarList.Count > 0)
            {
                // Descending order on booleans puts true first, giving Approved, then Pending,
                // then Rejected, then any other status. OrderBy is stable, so cars with the same
                // status keep the service's order. Example: [Rejected, Approved, Pending,
                // Approved] becomes [Approved, Approved, Pending, Rejected], with the two Approved
                // cars in their original order.
                ownCarList = ownCarList.OrderByDescending(x => x.CarReviewStatus == CarReviewStatus.Approved)
                                   .ThenByDescending(x => x.CarReviewStatus == CarReviewStatus.Pending)
                                   .ThenByDescending(x => x.CarReviewStatus == CarReviewStatus.Rejected)
                                   .ToList();
            }

            foreach (var ownCar in ownCarList)
            {
                var car = new CarViewModel()
                {
                    Id = ownCar.CarId,
                    Status = ownCar.CarReviewStatus,
                    RentStatus = ownCar.CarRentStatus,
                    DisplayName = ownCar.DisplayName,
                    CarNumberPlate = ownCar.PlateNumber,
                    RentalPrice = ownCar.RentalPrice,
                };

                if (ownCar.CarModel != null)
                {
                    car.CarBrandId = ownCar.CarModel.Id;
                    car.ModelName = ownCar.CarModel.Name;
                }

                car.Status = ownCar.CarReviewStatus;
                // A missing RentalPrice is rounded as 0 for both rates.
                car.FeeRate = Utils.RoundingPriceAmount(ownCar.RentalPrice.GetValueOrDefault());
                car.DayRate = Utils.RoundingDayPriceAmount(ownCar.RentalPrice.GetValueOrDefault());
                car.CurrentMileage = ownCar.CurrentMileage;
                car.Desc = ownCar.Description;
                car.InsuranceExpiredAt = ownCar.InsuranceExpiredAt;
                car.RoadTaxExpiredAt = ownCar.RoadTaxExpiredAt;
                car.CarFuelType = ownCar.PetroType;
                car.CarDriveTrainType = ownCar.WheelDriveType;
                car.CarSeaterType = ownCar.SeaterType;
                car.CarTransmissionType = ownCar.Transmission;
                car.BodyType = ownCar.BodyType;
                car.Year = ownCar.Year;
                car.InsuranceProvider = ownCar.InsuranceProvider;
                car.SumInsured = ownCar.SumInsured;
                car.Specs = ownCar.Specs;
                car.IsOTPVerified = ownCar.IsOTPVerified;
                car.RejectReason = ownCar.RejectReason;
                car.IsDaily = ownCar.IsDaily;
                car.IsHourly = ownCar.IsHourly;
                car.IsRushHourBooking = ownCar.IsRushHourBooking;

                // Every photo goes into ImageUrlList. A CoverPhoto also sets CoverImage, and if
                // several photos are cover photos the last one wins.
                foreach (var image in ownCar.Photos)
                {
                    var imageModel = new CarImageViewModel()
                    {
                        ImageUrl = image.Url,
                        Type = image.CarPhotoType
                    };
                    if (image.CarPhotoType == CarPhotoType.CoverPhoto)
                    {
                        car.CoverImage = image.Url;
                    }

                    car.ImageUrlList.Add(imageModel);
                }

                foreach (var document in ownCar.Documents)
                {
                    var docModel = new CarDocumentViewModel()
                    {
                        Url = document.Url,
                        CarDocumentType = document.CarDocumentType
                    };

                    car.DocumentUrlList.Add(docModel);
                }

                // Runs after both lists are filled, because the label depends on whether they are
                // empty.
                SetStatusTextandDescription(car);

                carList.Add(car);
            }

            Cars = new ObservableCollection<CarViewModel>(carList);

            if (Cars == null || Cars.Count == 0)
            {
                PageState = State.Empty;
            }
            else
            {
                PageState = State.None;
            }

            IsRefreshing = false;
        }

        /// <summary>
        /// Takes the label and description from the first unmet condition, in this order: no
        /// documents, no photos, OTP not verified, then review status. Example: a car with
        /// documents and photos, OTP verified and Pending status gets PendingApproval. A status
        /// other than the three checked leaves both texts unchanged.
        /// </summary>
        void SetStatusTextandDescription(CarViewModel car)
        {
            if (car.DocumentUrlList == null || car.DocumentUrlList.Count == 0)
            {
                car.DisplayCarApprovalStatus = AppResources.PendingCompletion;
                car.DisplayApprovalDesc = AppResources.CarDocumentsDesc;
                return;
            }
            if (car.ImageUrlList == null || car.ImageUrlList.Count == 0)
            {
                car.DisplayCarApprovalStatus = AppResources.PendingCompletion;
                car.DisplayApprovalDesc = AppResources.CarPhotosDesc;
                return;
            }
            if (!car.IsOTPVerified)
            {
                car.DisplayCarApprovalStatus = AppResources.PendingVerification;
                car.DisplayApprovalDesc = AppResources.PendingVerificationDesc;
                return;
            }
            if (car.Status == CarReviewStatus.Rejected)
            {
                car.DisplayCarApprovalStatus = AppResources.RegistrationFailed;
                car.DisplayApprovalDesc = AppResources.IncompleteDocumentsOrDetails;
                return;
            }
            if (car.Status == CarReviewStatus.Approved)
            {
                car.DisplayCarApprovalStatus = AppResources.ReadyToList;
                car.DisplayApprovalDesc = AppResources.SetAvailableDate;
                return;
            }
            if (car.Status == CarReviewStatus.Pending)
            {
                car.DisplayCarApprovalStatus = AppResources.PendingApproval;
                car.DisplayApprovalDesc = AppResources.PendingApprovalDesc;
                return;
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes this object, and removes its
        /// refreshCarList subscription from CarOwnerService.
        /// </summary>
        ~OwnerCarListPageModel()
        {
            MessagingCenter.Unsubscribe<CarOwnerService>(this, "refreshCarList");
        }
    }
}
