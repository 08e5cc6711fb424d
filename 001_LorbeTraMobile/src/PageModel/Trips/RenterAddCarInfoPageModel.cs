/*
 * Collects the renter's odometer and fuel gauge photos and a mileage reading for a trip, then
 * registers them with the renter service before the damage photo step. The trip arrives as a
 * TripViewModel in Init. TakePhotoCommand captures photos and ClearPhotoCommand clears them; both
 * are keyed by a class id of "interior_meter" or "fuel", and each slot keeps the MediaFile for
 * upload and an ImageSource for display. NextPageCommand validates the inputs, requests a photo
 * moment id carrying the mileage, and uploads both photos under that id at the same time. It then
 * broadcasts "refreshTrips", pushes RenterUploadDamagedPhotoPageModel with the same trip and
 * removes TripStatusPage from the navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterAddCarInfoPageModel : BasePageModel
    {
        private readonly IRenterService _renterService;
        private ICommand _takePhotoCommand;
        private ICommand _clearPhotoCommand;
        private ICommand _nextPageCommand;
        /// <summary>
        /// NextPageAsync treats zero as not entered.
        /// </summary>
        private int _mileageReading;
        /// <summary>
        /// Set only from Init. NextPageAsync dereferences it, so the page must be opened with a
        /// TripViewModel.
        /// </summary>
        private TripViewModel _rental;
        private ImageSource _uploadedMeter;
        private ImageSource _uploadedFuel;

        public ICommand TakePhotoCommand
        {
            get => _takePhotoCommand;
            set
            {
                if (Equals(TakePhotoCommand, value))
                    return;

                _takePhotoCommand = value;
                RaisePropertyChanged(nameof(TakePhotoCommand));
            }
        }

        public ICommand ClearPhotoCommand
        {
            get => _clearPhotoCommand;
            set
            {
                if (Equals(ClearPhotoCommand, value))
                    return;

                _clearPhotoCommand = value;
                RaisePropertyChanged(nameof(ClearPhotoCommand));
            }
        }

        public ICommand NextPageCommand
        {
            get => _nextPageCommand;
            set
            {
                if (Equals(NextPageCommand, value)) return;
                _nextPageCommand = value;

                RaisePropertyChanged(nameof(NextPageCommand));
            }
        }

        public int MileageReading
        {
            get => _mileageReading;
            set
            {
                if (_mileageReading == value)
                {
                    return;
                }

                _mileageReading = value;
                RaisePropertyChanged(nameof(MileageReading));
            }
        }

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

        public ImageSource UploadedMeter
        {
            get => _uploadedMeter;
            set
            {
                if (Equals(_uploadedMeter, value))
                {
                    return;
                }

                _uploadedMeter = value;
                RaisePropertyChanged(nameof(UploadedMeter));
            }
        }

        public ImageSource UploadedFuel
        {
            get => _uploadedFuel;
            set
            {
                if (Equals(_uploadedFuel, value))
                {
                    return;
                }

                _uploadedFuel = value;
                RaisePropertyChanged(nameof(UploadedFuel));
            }
        }

        /// <summary>
        /// The captured files are kept apart from the ImageSource properties because the upload
        /// reopens a rotated stream from them. Null means there is no photo for that slot.
        /// </summary>
        private MediaFile _meterMedia;
        private MediaFile _fuelMedia;

        public RenterAddCarInfoPageModel(IRenterService renterService)
        {
            _renterService = renterService;

            // Both photo commands take the view's class id as parameter and convert it with
            // ToString, so a null parameter would throw.
            TakePhotoCommand = new Command<object>(async classId => await TakePhotoAsync(classId.ToString()));

            ClearPhotoCommand = new Command<object>(async classId => await ClearPhotoAsync(classId.ToString()));

            NextPageCommand = new Command(async () => await NextPageAsync());
        }

        /// <summary>
        /// Only a TripViewModel is accepted; any other initData leaves Rental unchanged. The method
        /// is declared async void but awaits nothing, so it completes synchronously.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                if (initData is TripViewModel data)
                {
                    Rental = data;
                }
            }
        }

        private async Task ClearPhotoAsync(string classId)
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // A class id other than the two known ones clears nothing, but the press flag is still
            // toggled.
            switch (classId)
            {
                case "interior_meter":
                    _meterMedia = null;
                    UploadedMeter = null;
                    break;

                case "fuel":
                    _fuelMedia = null;
                    UploadedFuel = null;
                    break;
            }

            IsPressEnabled = true;
        }

        private async Task TakePhotoAsync(string classId)
        {
            // The permission check comes before the press guard, so a denied permission returns
            // without touching IsPressEnabled.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
                return;

            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            var media = await Utils.TakePhotoAsync(isSeflie: false);

            // A null result keeps whichever photo was already in the slot.
            if (media != null)
            {
                switch (classId)
                {
                    case "interior_meter":
                        _meterMedia = media;
                        // FromStream takes a factory, so each time the image is loaded a fresh
                        // rotated stream is read from the file instead of reusing a consumed one.
                        UploadedMeter = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;

                    case "fuel":
                        _fuelMedia = media;
                        UploadedFuel = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                }
            }

            IsPressEnabled = true;
        }

        private async Task NextPageAsync()
        {
            // Validation runs before the press guard and in this order: both photos first, then
            // mileage. Only a mileage of exactly zero is rejected, so any other value passes,
            // negative ones included.
            if (_meterMedia == null || _fuelMedia == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert,
                    AppResources.PleaseUploadRequiredPhotos, "Ok");
                return;
            }

            if (MileageReading == 0)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert,
                    AppResources.FillinRequiredField, "Ok");
                return;
            }

            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            var uploadPhotoTasks = new System.Collections.Generic.List<Task>();

            // Get DropOff Moment ID
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // The moment request carries the trip id, the RenterPickup moment and the mileage. The
            // id it returns ties both photo uploads together.
            var dropOffMoment = new RequestMomentIdDTO
            {
                CarRentalRequestId = Rental.CarRentalRequestId,
                RentalPhotoMoment = RentalPhotoMoment.RenterPickup,
                Mileage = MileageReading,
            };

            // An id of zero or less skips the uploads and navigation. In that case the loading
            // popup is hidden and an alert is shown.
            var photoMomentId = await _renterService.RequestDropOffMomentId(dropOffMoment);

            try
            {
                if (photoMomentId > 0)
                {
                    var fuelPhotoDTO = new RenterDropoffDTO()
                    {
                        CarRentalPhotoMomentId = photoMomentId,
                        Photo = _fuelMedia.GetStreamWithImageRotatedForExternalStorage(),
                        CarPhotoType = CarPhotoType.Fuel,
                    };

                    // The fuel upload is started without being awaited so that it runs alongside
                    // the meter upload; both are awaited together below.
                    var fuelPhotoTask = _renterService.RenterDropOffAndUploadImages(fuelPhotoDTO);
                    uploadPhotoTasks.Add(fuelPhotoTask);

                    var meterPhotoDTO = new RenterDropoffDTO()
                    {
                        CarRentalPhotoMomentId = photoMomentId,
                        Photo = _meterMedia.GetStreamWithImageRotatedForExternalStorage(),
                        CarPhotoType = CarPhotoType.Meter,
                    };

                    var meterPhotoTask = _renterService.RenterDropOffAndUploadImages(meterPhotoDTO);
                    uploadPhotoTasks.Add(meterPhotoTask);

                    // If either upload faults, WhenAll rethrows. The catch then hides the loading
                    // popup and shows the upload alert, with no navigation.
                    await Task.WhenAll(uploadPhotoTasks);

                    await PopupUtils.HideLoadingPopupAsync();

                    MessagingCenter.Send<RenterAddCarInfoPageModel>(this, "refreshTrips");
                    await CoreMethods.PushPageModel<RenterUploadDamagedPhotoPageModel>(Rental);
                    // Runs after the push, so the new page is already on the stack when
                    // TripStatusPage is taken out from beneath it.
                    RemovePageBefore();
                }
                else
                {
                    await PopupUtils.HideLoadingPopupAsync();
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert,
                        "Unable to continue. Please try again.", "Ok");
                }
            }
            catch (Exception)
            {
                await PopupUtils.HideLoadingPopupAsync();
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert,
                    "Unable to upload the photos. Please try again.", "Ok");
            }

            // Reached after a success, a rejected moment id or a failed upload, so the button is
            // usable again in each of those cases.
            IsPressEnabled = true;
        }


        /// <summary>
        /// Takes TripStatusPage out of the navigation stack behind the current page. It looks
        /// twice: once through the navigation of the first page on the current stack, and once
        /// through the current page's own navigation. Each pass removes only the first
        /// TripStatusPage it finds, and a null navigation or stack skips the matching pass.
        /// </summary>
        private void RemovePageBefore()
        {
            // capture all the current items in navigation stack 
            var navStack = CurrentPage.Navigation?.NavigationStack;

            // capture current modal pops //
            var fullStackModal = CurrentPage.Navigation;

            // capture current pop (nonmodal) //
            var fullStackPop = navStack?.FirstOrDefault()?.Navigation;

            // pop / modal backfill pop
            if (fullStackPop != null)
            {
                if (fullStackPop.NavigationStack.Any(x => x is TripStatusPage))
                {
                    fullStackPop.RemovePage(
                        fullStackPop.NavigationStack.FirstOrDefault(x => x is TripStatusPage));
                }
            }

            // modal / pop backfill pop //
            if (navStack != null)
            {
                if (navStack.Any(x => x is TripStatusPage))
                {
                    fullStackModal.RemovePage(
                        navStack.FirstOrDefault(x => x is TripStatusPage));
                }
            }
        }
    }
}
