/*
 * Drives the renter's drop-off photo step of a trip. The view fires TakePhotoCommand and
 * ClearPhotoCommand with a slot key string, and each call fills or empties a matching pair of
 * fields: the captured MediaFile kept for upload and an ImageSource shown as a preview.
 * DropoffCommand runs DropOffAsync, which checks that all ten slots hold a photo and a mileage
 * reading is set, then asks for confirmation. It then requests a photo-moment id, uploads the ten
 * photos in parallel against that id, marks the rental as guest-uploaded-drop-off-photo and moves
 * to the review page. Init must hand over the TripViewModel first, because the id request and
 * status update read the trip's request id and QR code, and IsPressEnabled from the base page
 * model acts as a busy flag for submits and clears.
 */
using System;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;

using Plugin.Media.Abstractions;

using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using System.Threading.Tasks;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.Page.PopupPages;
using System.Collections.Generic;
using LorbeTra.Mobile.Page.Trips;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterDropOffUploadImagePageModel:BasePageModel
    {
        /// <summary>
        /// _pickupReturnService sends the rental status change, while _renterService requests the
        /// moment id and uploads each photo.
        /// </summary>
        private readonly IPickupReturnService _pickupReturnService;
        private readonly IRenterService _renterService;

        /// <summary>
        /// Every bindable property here returns early when the new value equals the stored one, so
        /// the view is notified only on a real change. The commands are assigned once in the
        /// constructor.
        /// </summary>
        public ICommand DropoffCommand
        {
            get => _dropoffCommand;
            set
            {
                if (Equals(_dropoffCommand, value))
                    return;
                _dropoffCommand = value;
                RaisePropertyChanged(nameof(DropoffCommand));
            }
        }
        public ICommand ClearPhotoCommand
        {
            get => _clearPhotoCommand;
            set
            {
                if (Equals(_clearPhotoCommand, value))
                    return;
                _clearPhotoCommand = value;
                RaisePropertyChanged(nameof(ClearPhotoCommand));
            }
        }
        /// <summary>
        /// Null means no reading has been entered, and DropOffAsync refuses to submit in that case.
        /// The value is sent as a double when the moment id is requested.
        /// </summary>
        public int? MileageReading
        {
            get=> _mileageReading;
            set
            {
                if (Equals(MileageReading, value))
                    return;
                _mileageReading = value;
                RaisePropertyChanged(nameof(MileageReading));
            }
        }
        /// <summary>
        /// The image sources are previews only, because uploads read from the matching MediaFile
        /// field. A source and its file therefore have to be set and cleared together, as
        /// TakePhotoAsync and ClearPhotoAsync do.
        /// </summary>
        public ImageSource ExteriorFrontImageSource
        {
            get=> _exteriorFrontImageSource;
            set
            {
                if (Equals(_exteriorFrontImageSource, value))
                    return;
                _exteriorFrontImageSource = value;
                RaisePropertyChanged(nameof(ExteriorFrontImageSource));
            }
        }
        public ImageSource ExteriorRearImageSource
        {
            get => _exteriorRearImageSource;
            set
            {
                if (Equals(_exteriorRearImageSource, value))
                    return;
                _exteriorRearImageSource = value;
                RaisePropertyChanged(nameof(ExteriorRearImageSource));
            }
        }
        public ImageSource ExteriorLeftImageSource
        {
            get => _exteriorLeftImageSource;
            set
            {
                if (Equals(_exteriorLeftImageSource, value))
                    return;
                _exteriorLeftImageSource = value;
                RaisePropertyChanged(nameof(ExteriorLeftImageSource));
            }
        }
        public ImageSource ExteriorRightImageSource
        {
            get => _exteriorRightImageSource;
            set
            {
                if (Equals(_exteriorRightImageSource, value))
                    return;
                _exteriorRightImageSource = value;
                RaisePropertyChanged(nameof(ExteriorRightImageSource));
            }
        }
        public ImageSource InteriorFrontImageSource
        {
            get=> _interiorFrontImageSource;
            set
            {
                if (Equals(_interiorFrontImageSource, value))
                    return;
                _interiorFrontImageSource = value;
                RaisePropertyChanged(nameof(InteriorFrontImageSource));
            }
        }
        public ImageSource InteriorRearImageSource
        {
            get=> _interiorRearImageSource;
            set
            {
                if (Equals(_interiorRearImageSource, value))
                    return;
                _interiorRearImageSource = value;
                RaisePropertyChanged(nameof(InteriorRearImageSource));
            }
        }
        public ImageSource WindscreenImageSource
        {
            get => _windscreenImageSource;
            set
            {
                if (Equals(_windscreenImageSource, value))
                    return;
                _windscreenImageSource = value;
                RaisePropertyChanged(nameof(WindscreenImageSource));
            }
        }
        public ImageSource DashboardImageSource
        {
            get => _dashboardImageSource;
            set
            {
                if (Equals(_dashboardImageSource, value))
                    return;
                _dashboardImageSource = value;
                RaisePropertyChanged(nameof(DashboardImageSource));
            }
        }
        public ImageSource MeterImageSource
        {
            get => _meterImageSource;
            set
            {
                if (Equals(_meterImageSource, value))
                    return;
                _meterImageSource = value;
                RaisePropertyChanged(nameof(MeterImageSource));
            }
        }
        public ImageSource FuelImageSource
        {
            get => _fuelImageSource;
            set
            {
                if (Equals(_fuelImageSource, value))
                    return;
                _fuelImageSource = value;
                RaisePropertyChanged(nameof(FuelImageSource));
            }
        }
        public ICommand TakePhotoCommand
        {
            get => _takePhotoCommand;
            set
            {
                if (Equals(_takePhotoCommand, value))
                    return;
                _takePhotoCommand = value;
                RaisePropertyChanged(nameof(TakePhotoCommand));
            }
        }

        /// <summary>
        /// Keeps the trip only when initData is a TripViewModel; any other value leaves _tripVM as
        /// it was. The later requests read _tripVM's request id and QR code.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is TripViewModel viewModel)
            {
                _tripVM = viewModel;
            }
        }

        /// <summary>
        /// Each command parameter is the slot key from the view, turned into a string with
        /// ToString. The value passed must match one of the case labels in TakePhotoAsync and
        /// ClearPhotoAsync, or the call changes nothing.
        /// </summary>
        public RenterDropOffUploadImagePageModel(IRenterService renterService, IPickupReturnService pickupReturnService)
        {
            _renterService = renterService;
            _pickupReturnService = pickupReturnService;
            DropoffCommand = new Command(async () => await DropOffAsync());
            ClearPhotoCommand = new Command<object>(async (classId) => await ClearPhotoAsync(classId.ToString()));
            TakePhotoCommand = new Command<object>(async (classId) => await TakePhotoAsync(classId.ToString()));
        }

        /// <summary>
        /// A null result from Utils.TakePhotoAsync leaves the slot untouched, so backing out of a
        /// retake keeps the earlier photo. A key with no matching case also changes nothing, and
        /// the new photo is dropped.
        /// </summary>
        private async Task TakePhotoAsync(string classId)
        {
            var media = await Utils.TakePhotoAsync();
            if (media != null)
            {
                switch (classId)
                {
                    case "exterior_front":
                        _exteriorFrontMediaFile = media;
                        // FromStream takes a factory, so each time the view loads the preview it
                        // gets a new rotated stream from the file rather than one shared stream.
                        ExteriorFrontImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "exterior_rear":
                        _exteriorRearMediaFile = media;
                        ExteriorRearImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "exterior_left":
                        _exteriorLeftMediaFile = media;
                        ExteriorLeftImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "exterior_right":
                        _exteriorRightMediaFile = media;
                        ExteriorRightImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_dashboard":
                        _dashboardMediaFile = media;
                        DashboardImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_rearseat":
                        _interiorRearMediaFile = media;
                        InteriorRearImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_windscreen":
                        _windscreenMediaFile = media;
                        WindscreenImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_frontseat":
                        _interiorFrontMediaFile = media;
                        InteriorFrontImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_meter":
                        _meterMediaFile = media;
                        MeterImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "fuel":
                        _fuelMediaFile = media;
                        FuelImageSource = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                }
            }
        }

        /// <summary>
        /// A tap while IsPressEnabled is false is ignored. Clearing sets both the file and the
        /// preview of the slot to null, so DropOffAsync will refuse to submit until that slot is
        /// filled again.
        /// </summary>
        private async Task ClearPhotoAsync(string classId)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;
            switch (classId)
            {
                case "exterior_front":
                    _exteriorFrontMediaFile = null;
                    ExteriorFrontImageSource = null;
                    break;
                case "exterior_rear":
                    _exteriorRearMediaFile = null;
                    ExteriorRearImageSource = null;
                    break;
                case "exterior_left":
                    _exteriorLeftMediaFile = null;
                    ExteriorLeftImageSource = null;
                    break;
                case "exterior_right":
                    _exteriorRightMediaFile = null;
                    ExteriorRightImageSource = null;
                    break;
                case "interior_dashboard":
                    _dashboardMediaFile = null;
                    DashboardImageSource = null;
                    break;
                case "interior_rearseat":
                    _interiorRearMediaFile = null;
                    InteriorRearImageSource = null;
                    break;
                case "interior_windscreen":
                    _windscreenMediaFile = null;
                    WindscreenImageSource = null;
                    break;
                case "interior_frontseat":
                    _interiorFrontMediaFile = null;
                    InteriorFrontImageSource = null;
                    break;
                case "interior_meter":
                    _meterMediaFile = null;
                    MeterImageSource = null;
                    break;
                case "fuel":
                    _fuelMediaFile = null;
                    FuelImageSource = null;
                    break;
            }
            IsPressEnabled = true;
        }

        private async Task DropOffAsync()
        {
            // Every one of the ten slots must hold a photo. A missing photo or a missing mileage
            // returns after an alert and before IsPressEnabled is touched, so the button stays
            // usable.
            if (_meterMediaFile == null
                || _interiorFrontMediaFile == null
                || _dashboardMediaFile == null
                || _interiorRearMediaFile == null
                || _fuelMediaFile == null
                || _windscreenMediaFile == null
                || _exteriorFrontMediaFile == null
                || _exteriorLeftMediaFile == null
                || _exteriorRightMediaFile == null
                || _exteriorRearMediaFile == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseUploadRequiredPhotos, "Ok", false);
                return;
            }

            if (MileageReading == null)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.MileageReadingIsRequired, "Ok", false);
                return;
            }

            // The busy check comes after validation, so a second tap during a submit is dropped
            // here. The flag stays false through the confirmation, the network calls and
            // navigation.
            if (!IsPressEnabled) return;

            IsPressEnabled = false;
            var isConfirm = await PopupUtils.ShowQuestionPopupAsync(
                type: PopupType.Question,
                title: AppResources.ConfirmSubmission,
                 message: AppResources.ReturnMessage,
                 positiveButtonText: AppResources.Confirm,
                 negativeButtonText: AppResources.Cancel);

            // If the user cancels, control falls through to the final lines, which hide the
            // loading popup and re-enable presses.
            if (isConfirm)
            {
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                try
                {
                    // Order matters here: the uploads need the moment id, and the status update
                    // and navigation run only once every upload has finished. An id of 0 is taken
                    // as a failed request, so the popup is hidden and presses are re-enabled
                    // without any message.
                    var id = await RequestDropOffMomentId();

                    if (id == 0)
                    {
                        IsPressEnabled = true;
                        await PopupUtils.HideLoadingPopupAsync();
                        return;
                    }

                    // If any upload or the status call throws, control goes to the catch below and
                    // the review page is not opened. A retry goes through RequestDropOffMomentId
                    // again.
                    await UploadRentalPictureAsync(id);
                    await GuestUploadedDropOffPhotoAsync();
                    var reviewPageModel = new ReviewPageViewModel();
                    reviewPageModel.TripViewModel = _tripVM;
                    // The review page gets a new ReviewPageViewModel carrying the same trip. This
                    // page is removed only after the push, so the review page is already on the
                    // stack when the upload page leaves it.
                    await CoreMethods.PushPageModel<RenterWriteReviewPageModel>(reviewPageModel);
                    RemoveCurrentPage();
                }
                catch (Exception)
                {
                    await PopupUtils.HideLoadingPopupAsync();
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert,
                        "Unable to upload the photos. Please try again.", "Ok");
                }
            }
            // Reached after a successful submit, a cancel and the catch alike. The id-0 path
            // returns earlier but does the same two steps itself.
            await PopupUtils.HideLoadingPopupAsync();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Builds the request from the mileage and the trip's rental request id, tagged with the
        /// RenterDropoff moment; a reading of 45231 goes out as Mileage 45231.0. It returns
        /// whatever id the service gives, and DropOffAsync treats 0 as a failure.
        /// </summary>
        private async Task<int> RequestDropOffMomentId()
        {
            var requestModel = new RequestMomentIdDTO()
            {
                Mileage = (double?)MileageReading,
                CarRentalRequestId = _tripVM.CarRentalRequestId,
                RentalPhotoMoment = RentalPhotoMoment.RenterDropoff
            };
            var id = await _renterService.RequestDropOffMomentId(requestModel);
            return id;
        }

        private async Task UploadRentalPictureAsync(int id)
        {
            // Starts one upload per filled slot without awaiting each, then awaits them together,
            // so the requests run at the same time. When called from DropOffAsync all ten slots
            // are filled, so ten tasks are started.
            var tasks = new List<Task>();
            if (_exteriorFrontMediaFile != null)
            {
                var exteriorFrontDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorFront,
                    Photo = _exteriorFrontMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadExteriorFrontImageTask = _renterService.RenterDropOffAndUploadImages(exteriorFrontDTO);
                tasks.Add(uploadExteriorFrontImageTask);
            }
            if (_exteriorLeftMediaFile != null)
            {
                var exteriorLeftDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorLeft,
                    Photo = _exteriorLeftMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadExteriorLeftImageTask = _renterService.RenterDropOffAndUploadImages(exteriorLeftDTO);
                tasks.Add(uploadExteriorLeftImageTask);
            }
            if (_exteriorRearMediaFile != null)
            {
                var exteriorRearDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorRear,
                    Photo = _exteriorRearMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadExteriorRearImageTask = _renterService.RenterDropOffAndUploadImages(exteriorRearDTO);
                tasks.Add(uploadExteriorRearImageTask);
            }
            if (_exteriorRightMediaFile != null)
            {
                var exteriorRightDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorRight,
                    Photo = _exteriorRightMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadExteriorRightImageTask = _renterService.RenterDropOffAndUploadImages(exteriorRightDTO);
                tasks.Add(uploadExteriorRightImageTask);
            }
            if (_dashboardMediaFile != null)
            {
                var dashboardDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.Dashboard,
                    Photo = _dashboardMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadDashboardImageTask = _renterService.RenterDropOffAndUploadImages(dashboardDTO);
                tasks.Add(uploadDashboardImageTask);
            }
            if (_interiorFrontMediaFile != null)
            {
                // The front-seat slot is sent as the InteriorDriver photo type.
                var interiorFrontDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.InteriorDriver,
                    Photo = _interiorFrontMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadInteriorFrontImageTask = _renterService.RenterDropOffAndUploadImages(interiorFrontDTO);
                tasks.Add(uploadInteriorFrontImageTask);
            }
            if (_interiorRearMediaFile != null)
            {
                // The rear-seat slot is sent as the InteriorRear photo type.
                var interiorRearDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.InteriorRear,
                    Photo = _interiorRearMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadInteriorRearImageTask = _renterService.RenterDropOffAndUploadImages(interiorRearDTO);
                tasks.Add(uploadInteriorRearImageTask);
            }
            if (_windscreenMediaFile != null)
            {
                var windScreenDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.Windscreen,
                    Photo = _windscreenMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadWindscreenImageTask = _renterService.RenterDropOffAndUploadImages(windScreenDTO);
                tasks.Add(uploadWindscreenImageTask);
            }
            if (_meterMediaFile != null)
            {
                // The meter slot is sent as the InstrumentPanel photo type.
                var meterDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.InstrumentPanel,
                    Photo = _meterMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadMeterImageTask = _renterService.RenterDropOffAndUploadImages(meterDTO);
                tasks.Add(uploadMeterImageTask);
            }
            if (_fuelMediaFile != null)
            {
                var fuelDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.Fuel,
                    Photo = _fuelMediaFile.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadFuelImageTask = _renterService.RenterDropOffAndUploadImages(fuelDTO);
                tasks.Add(uploadFuelImageTask);
            }

            // Task.WhenAll waits for every upload. If any upload fails, awaiting it rethrows one
            // of their exceptions, which DropOffAsync catches.
            await Task.WhenAll(tasks);
        }

        private async Task RentalSessionCompletedAsync()
        {
            var request = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.Completed,
                QRCode = _tripVM.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = _tripVM.CarRentalRequestId
            };
            if (await _pickupReturnService.UpdateCarRentalStatus(request))
            {
                _tripVM.RentalStatus = RentalStatus.Completed;
            }
        }

        /// <summary>
        /// Reports the new status under the guest role with the trip's QR code and request id. The
        /// local trip status changes only when the service returns true, and a false result does
        /// not stop DropOffAsync from moving on to the review page.
        /// </summary>
        private async Task GuestUploadedDropOffPhotoAsync()
        {
            var request = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.GuestUploadedDropOffPhoto,
                QRCode = _tripVM.QRCode,
                RentalRole = RentalRole.Guest,
                CarRentalRequestId = _tripVM.CarRentalRequestId
            };
            if (await _pickupReturnService.UpdateCarRentalStatus(request))
            {
                _tripVM.RentalStatus = RentalStatus.GuestUploadedDropOffPhoto;
            }
        }


        /// <summary>
        /// Removes the first RenterDropOffUploadImagePage found in two places: the navigation of
        /// the first page in this page's stack, and this page's own navigation. Each removal is
        /// guarded by Any, so a stack with no such page is left alone, and a null Navigation skips
        /// both steps.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var navigationStackOfOwnerPage = CurrentPage.Navigation?.NavigationStack;
            var baseNavigation = CurrentPage.Navigation;

            var navigationOfBaseTabbedpage = navigationStackOfOwnerPage?.FirstOrDefault()?.Navigation;
            if (navigationOfBaseTabbedpage != null)
            {
                if (navigationOfBaseTabbedpage.NavigationStack.Any(x => x is RenterDropOffUploadImagePage))
                {
                    navigationOfBaseTabbedpage.RemovePage(navigationOfBaseTabbedpage.NavigationStack.FirstOrDefault(x => x is RenterDropOffUploadImagePage));
                }
            }

            if (navigationStackOfOwnerPage != null)
            {
                if (navigationStackOfOwnerPage.Any(x => x is RenterDropOffUploadImagePage))
                {
                    baseNavigation.RemovePage(navigationStackOfOwnerPage.FirstOrDefault(x => x is RenterDropOffUploadImagePage));
                }
            }
        }
       
        ICommand _dropoffCommand;
        ICommand _clearPhotoCommand;
        int? _mileageReading;
        /// <summary>
        /// Preview sources bound by the view, one per slot, each paired with the MediaFile field of
        /// the same slot below.
        /// </summary>
        ImageSource _exteriorFrontImageSource;
        ImageSource _exteriorRearImageSource;
        ImageSource _exteriorLeftImageSource;
        ImageSource _exteriorRightImageSource;
        ImageSource _interiorFrontImageSource;
        ImageSource _interiorRearImageSource;
        ImageSource _windscreenImageSource;
        ImageSource _dashboardImageSource;
        ImageSource _meterImageSource;
        ImageSource _fuelImageSource;
        /// <summary>
        /// Captured photos, one per slot. DropOffAsync requires all ten to be non-null, and
        /// UploadRentalPictureAsync opens a rotated stream from each when building its request.
        /// </summary>
        MediaFile _exteriorFrontMediaFile;
        MediaFile _exteriorRearMediaFile;
        MediaFile _exteriorLeftMediaFile;
        MediaFile _exteriorRightMediaFile;
        MediaFile _interiorFrontMediaFile;
        MediaFile _interiorRearMediaFile;
        MediaFile _windscreenMediaFile;
        MediaFile _dashboardMediaFile;
        MediaFile _meterMediaFile;
        MediaFile _fuelMediaFile;
        ICommand _takePhotoCommand;
        /// <summary>
        /// Set by Init and read by the moment-id request, the status update and the review page
        /// model.
        /// </summary>
        TripViewModel _tripVM;
    }
}
