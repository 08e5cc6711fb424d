/*
 * Lets the renter photograph existing damage to the car, upload the photos and start the rental
 * session, then moves on to the car-control page. CarDamages normally ends in an empty template
 * entry: the first appearance adds one, and each captured photo fills the tapped entry and appends
 * a new empty one. Proceed asks for confirmation, keeps only entries with a photo, may start the
 * rental session, then gets a photo moment id and uploads every photo in parallel. Skip reads the
 * rental status from the server and decides on the session start without uploading. Both broadcast
 * "refreshTrips" and push RenterControlCarPageModel with the trip.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using RentalStatus = LorbeTra.Mobile.Enum.RentalStatus;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterUploadDamagedPhotoPageModel : BasePageModel
    {
        readonly IRenterService _renterService;
        readonly IPickupReturnService _pickupReturnService;

        ICommand _uploadImageCommand;
        ICommand _clearImageCommand;
        ICommand _proceedCommand;
        ICommand _skipCommand;
        /// <summary>
        /// Becomes true after a photo is captured; becomes false again only when a clear leaves the
        /// list empty.
        /// </summary>
        bool _isUploadedPhoto;
        TripViewModel _rental;
        /// <summary>
        /// Starts empty; the template entry is added on first appearance.
        /// </summary>
        ObservableCollection<CarDamageViewModel> _carDamages = new ObservableCollection<CarDamageViewModel>();

        #region Properties
        /// <summary>
        /// Gets or sets the upload image command.
        /// </summary>
        /// <value>The upload image command.</value>
        public ICommand UploadImageCommand
        {
            get => _uploadImageCommand;
            set
            {
                if (Equals(_uploadImageCommand, value))
                {
                    return;
                }

                _uploadImageCommand = value;
                RaisePropertyChanged(nameof(UploadImageCommand));
            }
        }

        /// <summary>
        /// Gets or sets the clear image command.
        /// </summary>
        /// <value>The clear image command.</value>
        public ICommand ClearImageCommand
        {
            get => _clearImageCommand;
            set
            {
                if (Equals(_clearImageCommand, value))
                {
                    return;
                }

                _clearImageCommand = value;
                RaisePropertyChanged(nameof(ClearImageCommand));
            }
        }

        /// <summary>
        /// Gets or sets the proceed command.
        /// </summary>
        /// <value>The proceed command.</value>
        public ICommand ProceedCommand
        {
            get => _proceedCommand;
            set
            {
                if (Equals(_proceedCommand, value))
                {
                    return;
                }

                _proceedCommand = value;
                RaisePropertyChanged(nameof(ProceedCommand));
            }
        }

        /// <summary>
        /// Gets or sets the skip command.
        /// </summary>
        /// <value>The skip command.</value>
        public ICommand SkipCommand
        {
            get => _skipCommand;
            set
            {
                if (Equals(_skipCommand, value))
                {
                    return;
                }

                _skipCommand = value;
                RaisePropertyChanged(nameof(SkipCommand));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is uploaded photo.
        /// </summary>
        /// <value><c>true</c> if is uploaded photo; otherwise, <c>false</c>.</value>
        public bool IsUploadedPhoto
        {
            get => _isUploadedPhoto;
            set
            {
                if (_isUploadedPhoto == value)
                {
                    return;
                }

                _isUploadedPhoto = value;
                RaisePropertyChanged(nameof(IsUploadedPhoto));
            }
        }

        /// <summary>
        /// Gets or sets the car damages.
        /// </summary>
        /// <value>The car damages.</value>
        public ObservableCollection<CarDamageViewModel> CarDamages
        {
            get => _carDamages;
            set
            {
                // Compares through the getter, which returns the same field.
                if (Equals(CarDamages, value))
                {
                    return;
                }

                _carDamages = value;
                RaisePropertyChanged(nameof(CarDamages));
            }
        }

        /// <summary>
        /// Gets or sets the rental.
        /// </summary>
        /// <value>The rental.</value>
        public TripViewModel Rental
        {
            get => _rental;
            set
            {
                if (Equals(_rental, value))
                {
                    return;
                }

                _rental = value;
                RaisePropertyChanged(nameof(Rental));
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RenterUploadDamagedPhotoPageModel"/> class.
        /// </summary>
        public RenterUploadDamagedPhotoPageModel(IRenterService renterService, IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;
            _renterService = renterService;
            // The command parameter is the tapped entry and is cast directly, so any other
            // parameter type throws InvalidCastException.
            UploadImageCommand = new Command(async damage => await UploadImageAsync((CarDamageViewModel)damage));
            ClearImageCommand = new Command(async damage => await ClearImageAsync((CarDamageViewModel)damage));
            ProceedCommand = new Command(async () => await ProceedAsync());
            SkipCommand = new Command(async () => await SkipAsync());
        }

        /// <summary>
        /// Inits the Page with the specified initData.
        /// </summary>
        /// <param name="initData">Init data.</param>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is TripViewModel viewModel)
            {
                Rental = viewModel;
            }
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // IsFirstLoad keeps the page removal and the template insertion to a single run, so
            // coming back to this page does not add a second template.
            if (IsFirstLoad)
            {
                RemovePageBefore();
                InitiateImageLayout();
                IsFirstLoad = false;
            }
        }

        async Task SkipAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            var dataDTO = new GetRentalStatusDTO
            {
                CarRentalRequestId = Rental.CarRentalRequestId
            };

            // The status comes from the server before the confirmation popup, so this call is made
            // even when the user then cancels.
            var data = await _pickupReturnService.GetCurrentRentalStatus(dataDTO);
            if (!await PopupUtils.ShowQuestionPopupAsync(Page.PopupPages.PopupType.Question, AppResources.SureToSkip, AppResources.EnsureCarDamagesPhoto, AppResources.Confirm, AppResources.Cancel))
            {
                // Cancelling re-enables taps and leaves the page unchanged.
                IsPressEnabled = true;
                return;
            }

            await RequestDamagedMomentId();

            // The session starts for owner delivery or self pickup when the server status is
            // HostUploadedDropOffPhoto. For example, SelfPickup with HostUploadedDropOffPhoto
            // starts it, while SelfPickup with any other status skips it.
            if ((Rental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery && data == RentalStatus.HostUploadedDropOffPhoto) 
                || (Rental.PickupMethod == CarPickupMethod.SelfPickup && data == RentalStatus.HostUploadedDropOffPhoto))
            {
                await RentalSessionStartAsync();
            }

            // Dasher delivery needs DasherUploadedDropOffPhoto instead; any other combination goes
            // straight to navigation.
            if (Rental.CarDeliveryOption == CarDeliveryOption.DasherDelivery && data == RentalStatus.DasherUploadedDropOffPhoto)
            {
                await RentalSessionStartAsync();
            }

            // Broadcast so that subscribers to "refreshTrips" can reload the trip list.
            MessagingCenter.Send(this, "refreshTrips");

            await CoreMethods.PushPageModel<RenterControlCarPageModel>(Rental, false, true);

            IsPressEnabled = true;
        }

        async Task ProceedAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
             IsPressEnabled = false;

            // With an empty list nothing is shown or sent; only the flag is restored.
            if (CarDamages.Count > 0)
            {
                if (!await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmSubmission,
                    AppResources.EnsureUploadedAllPhoto, AppResources.Confirm, AppResources.Cancel))
                {
                    IsPressEnabled = true;
                    return;
                }

                // The loading popup covers the session start and the uploads, and is hidden before
                // navigation.
                await PopupUtils.ShowLoadingPopupAsync("Loading...");

                // Drops the template and any entry without a photo. For example, two photos plus
                // the trailing template leave two entries. Assigning a new collection raises
                // PropertyChanged, so the view rebinds.
                CarDamages = new ObservableCollection<CarDamageViewModel>(CarDamages.Where(x => x.UploadedMedia != null));
                
                // Unlike Skip, this branch checks the locally held Rental.RentalStatus, which
                // RentalSessionStartAsync updates on success.
                if ((Rental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery && Rental.RentalStatus == RentalStatus.HostUploadedDropOffPhoto) 
                    || (Rental.PickupMethod == CarPickupMethod.SelfPickup && Rental.RentalStatus == RentalStatus.HostUploadedDropOffPhoto))
                {
                    await RentalSessionStartAsync();
                }

                if (Rental.CarDeliveryOption == CarDeliveryOption.DasherDelivery && Rental.RentalStatus == RentalStatus.DasherUploadedDropOffPhoto)
                {
                    await RentalSessionStartAsync();
                }

                // Uploads run after any session start, using the filtered list.
                await UploadImagesAsync();
                MessagingCenter.Send(this, "refreshTrips");
                await PopupUtils.HideLoadingPopupAsync();
                await CoreMethods.PushPageModel<RenterControlCarPageModel>(Rental, false, true);
            }
            IsPressEnabled = true;
        }

        async Task UploadImagesAsync()
        {
            var tasks = new List<Task>();

            // A moment id of 0 is treated as failure, and no photo is sent.
            var igxMomentId = await RequestDamagedMomentId();

            if (igxMomentId == 0) return;

            // One upload request per photo, all tagged with the same moment id and started before
            // any is awaited.
            foreach (var item in CarDamages)
            {
                // Each photo stream is read again from DamagesMedia, rotated for external storage.
                var dto = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = igxMomentId,
                    Photo = item.DamagesMedia.GetStreamWithImageRotatedForExternalStorage(),
                    CarPhotoType = CarPhotoType.Damaged
                };
                var task = _renterService.RenterDropOffAndUploadImages(dto);
                tasks.Add(task);
            }
            // Waits for every upload; if any task faults, WhenAll rethrows its exception here.
            await Task.WhenAll(tasks);
        }

        async Task<int> RequestDamagedMomentId()
        {
            // Requests the moment as RenterPickup for this trip's request id.
            var dto = new RequestDamagedMomentIdDTO
            {
                CarRentalRequestId = Rental.CarRentalRequestId,
                RentalPhotoMoment = RentalPhotoMoment.RenterPickup
            };
            return await _renterService.RequestDamagedMomentId(dto);
        }

        async Task RentalSessionStartAsync()
        {

            // Sends the session-start status with the trip's QR code, in the Guest role.
            var rentalSessionStart = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.RentalSessionStart,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Guest,
                CarRentalRequestId = Rental.CarRentalRequestId,
            };

            var rentalSessionStartRslt = await _pickupReturnService.UpdateCarRentalStatus(rentalSessionStart);

            // The local status changes only when the server reports success, so a failed update
            // leaves Rental.RentalStatus as it was.
            if (rentalSessionStartRslt)
            {
                Rental.RentalStatus = RentalStatus.RentalSessionStart;
            }
        }

        void InitiateImageLayout()
        {
            //Insert the template so user can add the image
            CarDamages.Add(new CarDamageViewModel
            {
                UploadedMedia = null,
                DamagesMedia = null
            });
        }

        async Task ClearImageAsync(CarDamageViewModel damage)
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // Media is cleared before the entry is removed from the list.
            damage.DamagesMedia = null;
            damage.UploadedMedia = null;
            CarDamages.Remove(damage);

            // Removing one photo while others remain leaves IsUploadedPhoto true.
            if (CarDamages.Count == 0)
            {
                IsUploadedPhoto = false;
            }

            IsPressEnabled = true;
        }

        async Task UploadImageAsync(CarDamageViewModel damage)
        {
            // The permission check comes before the press guard, so a denial returns without
            // touching IsPressEnabled.
            if (!await PermissionUtils.IsCameraPermissionGranted())
            {
                return;
            }

            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            var media = await Utils.TakePhotoAsync(false);
            // A null result, such as a cancelled capture, leaves the list unchanged.
            if (media != null)
            {
                IsUploadedPhoto = true;
                damage.DamagesMedia = media;
                // FromStream takes a factory, so the rotated stream is opened again whenever the
                // image source is loaded.
                damage.UploadedMedia = ImageSource.FromStream(()=> damage.DamagesMedia.GetStreamWithImageRotatedForExternalStorage());
                // A new empty template is appended so the next photo can be taken.
                CarDamages.Add(new CarDamageViewModel
                {
                    UploadedMedia = null,
                    DamagesMedia = null
                });
            }
            IsPressEnabled = true;
        }

        void RemovePageBefore()
        {
            //Remove the previous add add car info page
            var pagesInStack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            // Navigation of the first page in the stack, searched separately from the current
            // page's navigation.
            var tabbedNavigation = pagesInStack?.FirstOrDefault()?.Navigation;
            
            if (tabbedNavigation != null)
            {
                // Removes only the first RenterAddCarInfoPage found in that stack.
                if (tabbedNavigation.NavigationStack.Any(x => x is RenterAddCarInfoPage))
                {
                    tabbedNavigation.RemovePage(tabbedNavigation.NavigationStack
                                                           .FirstOrDefault(x => x is RenterAddCarInfoPage));
                }
            }
           
            if (pagesInStack != null)
            {
                if (pagesInStack.Any(x => x is RenterAddCarInfoPage))
                {
                    // Same removal, applied to the current page's navigation stack.
                    navigation.RemovePage(pagesInStack.FirstOrDefault(x => x is RenterAddCarInfoPage));
                }

            }
        }
    }
}
