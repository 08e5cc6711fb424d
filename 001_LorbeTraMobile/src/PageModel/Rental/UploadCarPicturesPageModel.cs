/*
 * Lets a host photograph a car at drop-off and then submit the set. There are ten photo slots,
 * each named by a key string from the view. TakePhotoCommand fills a slot and ClearPhotoCommand
 * empties it, and each slot keeps both the captured MediaFile (for upload) and an ImageSource (for
 * preview). NextPageCommand requires all ten files and a nonzero mileage, asks for confirmation,
 * requests a photo moment id, uploads every photo under that id, and reads the rental's photo
 * status to choose which rental status to set. It then navigates on and removes earlier pages from
 * the stack; IsPressEnabled is the gate shared by the photo, clear and submit commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.Forms;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.DasherDelivery;
using LorbeTra.Mobile.Page.OwnerDelivery;
using LorbeTra.Mobile.Page.Rental;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.DTO.Rental;

namespace LorbeTra.Mobile.PageModel.Rental
{
    /// <summary>
    /// Page model for the drop-off photo page. Rental must arrive through Init before
    /// NextPageCommand runs, because every request built during submission reads its
    /// CarRentalRequestId or QRCode.
    /// </summary>
    public class UploadCarPicturesPageModel : BasePageModel
    {
        /// <summary>
        /// Sets rental statuses and reads the renter and dasher photo completion flags after the
        /// upload.
        /// </summary>
        readonly IPickupReturnService _pickupReturnService;
        /// <summary>
        /// Issues the drop-off photo moment id and receives each photo upload.
        /// </summary>
        readonly IRenterService _renterService;

        #region Command
        /// <summary>
        /// All command and data properties below share one setter pattern: an equal value returns
        /// early, so bindings only get PropertyChanged when the reference or value really changes.
        /// </summary>
        private ICommand _nextPageCommand;
        public ICommand NextPageCommand
        {
            get => _nextPageCommand;
            set
            {
                if (Equals(_nextPageCommand, value))
                {
                    return;
                }
                _nextPageCommand = value;
                RaisePropertyChanged(nameof(NextPageCommand));
            }
        }

        private ICommand _takePhotoCommand;
        public ICommand TakePhotoCommand
        {
            get => _takePhotoCommand;
            set
            {
                if (Equals(_takePhotoCommand, value))
                {
                    return;
                }
                _takePhotoCommand = value;
                RaisePropertyChanged(nameof(TakePhotoCommand));
            }
        }

        private ICommand _clearPhotoCommand;
        public ICommand ClearPhotoCommand
        {
            get => _clearPhotoCommand;
            set
            {
                if (Equals(_clearPhotoCommand, value))
                {
                    return;
                }
                _clearPhotoCommand = value;
                RaisePropertyChanged(nameof(ClearPhotoCommand));
            }
        }

        private ICommand _contactHelpCenterCommand;
        public ICommand ContactHelpCenterCommand
        {
            get => _contactHelpCenterCommand;
            set
            {
                if (Equals(_contactHelpCenterCommand, value))
                {
                    return;
                }
                _contactHelpCenterCommand = value;
                RaisePropertyChanged(nameof(ContactHelpCenterCommand));
            }
        }
        #endregion

        #region Datas
        /// <summary>
        /// Typed in by the user and sent as Mileage when the moment id is requested; NextPageAsync
        /// treats 0 as an unfilled required field, so a reading of 0 can never be submitted.
        /// </summary>
        private int _mileageReading;
        public int MileageReading
        {
            get => _mileageReading;
            set
            {
                if (_mileageReading == value) return;
                _mileageReading = value;
                RaisePropertyChanged(nameof(MileageReading));
            }
        }

        /// <summary>
        /// Assigned only by Init; read by the status helpers, the moment id request and the status
        /// query, and passed on as navigation data to the next page model.
        /// </summary>
        private TripViewModel _rental;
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

        #region Uploaded Image
        //Exterior
        private ImageSource _uploadedExFront;
        /// <summary>
        /// Preview images bound by the view, one per slot; TakePhotoAsync sets each from a stream
        /// factory and ClearPhotoAsync resets it to null together with the matching MediaFile
        /// field.
        /// </summary>
        public ImageSource UploadedExFront
        {
            get => _uploadedExFront;
            set
            {
                if (Equals(_uploadedExFront, value))
                {
                    return;
                }
                _uploadedExFront = value;
                RaisePropertyChanged(nameof(UploadedExFront));
            }
        }

        private ImageSource _uploadedExLeft;
        public ImageSource UploadedExLeft
        {
            get => _uploadedExLeft;
            set
            {
                if (Equals(_uploadedExLeft, value))
                {
                    return;
                }
                _uploadedExLeft = value;
                RaisePropertyChanged(nameof(UploadedExLeft));
            }
        }

        private ImageSource _uploadedExBack;
        public ImageSource UploadedExBack
        {
            get => _uploadedExBack;
            set
            {
                if (Equals(_uploadedExBack, value))
                {
                    return;
                }
                _uploadedExBack = value;
                RaisePropertyChanged(nameof(UploadedExBack));
            }
        }

        private ImageSource _uploadedExRight;
        public ImageSource UploadedExRight
        {
            get => _uploadedExRight;
            set
            {
                if (Equals(_uploadedExRight, value))
                {
                    return;
                }
                _uploadedExRight = value;
                RaisePropertyChanged(nameof(UploadedExRight));
            }
        }

        //Interior
        private ImageSource _uploadedInDashborad;
        public ImageSource UploadedInDashborad
        {
            get => _uploadedInDashborad;
            set
            {
                if (Equals(_uploadedInDashborad, value))
                {
                    return;
                }
                _uploadedInDashborad = value;
                RaisePropertyChanged(nameof(UploadedInDashborad));
            }
        }

        private ImageSource _uploadedInBackSeat;
        public ImageSource UploadedInBackSeat
        {
            get => _uploadedInBackSeat;
            set
            {
                if (Equals(_uploadedInBackSeat, value))
                {
                    return;
                }
                _uploadedInBackSeat = value;
                RaisePropertyChanged(nameof(UploadedInBackSeat));
            }
        }

        private ImageSource _uploadedInFrontSeat;
        public ImageSource UploadedInFrontSeat
        {
            get => _uploadedInFrontSeat;
            set
            {
                if (Equals(_uploadedInFrontSeat, value))
                {
                    return;
                }
                _uploadedInFrontSeat = value;
                RaisePropertyChanged(nameof(UploadedInFrontSeat));
            }
        }

        private ImageSource _uploadedWindscreen;
        public ImageSource UploadedWindscreen
        {
            get => _uploadedWindscreen;
            set
            {
                if (Equals(_uploadedWindscreen, value))
                {
                    return;
                }
                _uploadedWindscreen = value;
                RaisePropertyChanged(nameof(UploadedWindscreen));
            }
        }

        private ImageSource _uploadedMeter;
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

        private ImageSource _uploadedFuel;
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
        #endregion

        #region Uploaded Files
        //Exterior
        private MediaFile _exFrontMedia;
        /// <summary>
        /// Captured files that are actually uploaded; NextPageAsync checks these, not the preview
        /// images, when it decides whether every required photo is present.
        /// </summary>
        private MediaFile _exLeftMedia;
        private MediaFile _exBackMedia;
        private MediaFile _exRightMedia;

        //Interior
        private MediaFile _inDashboradMedia;
        private MediaFile _inBackSeatMedia;
        private MediaFile _inFrontSeatMedia;
        private MediaFile _windscreenMedia;
        private MediaFile _meterMedia;
        private MediaFile _fuelMedia;

        #endregion

        /// <summary>
        /// The photo and clear commands receive the slot key as their CommandParameter and convert
        /// it with ToString, so both must be bound with the same key strings that the switch
        /// statements match, such as "exterior_front".
        /// </summary>
        public UploadCarPicturesPageModel(IPickupReturnService pickupReturnService, IRenterService renterService)
        {
            _pickupReturnService = pickupReturnService;
            _renterService = renterService;

            TakePhotoCommand = new Command(async (classId) => await TakePhotoAsync(classId.ToString()));
            ClearPhotoCommand = new Command(async (classId) => await ClearPhotoAsync(classId.ToString()));
            NextPageCommand = new Command(async () => await NextPageAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
        }

        /// <summary>
        /// Any initData that is not a TripViewModel is ignored and leaves Rental unchanged.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is TripViewModel model)
            {
                Rental = model;
            }
        }

        #region Method
        async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        /// <summary>
        /// Emptying a slot nulls both the file and the preview, so the next submit sees the slot as
        /// missing and the view shows it empty. An unknown key matches no case and changes nothing,
        /// yet the gate is still released.
        /// </summary>
        async Task ClearPhotoAsync(string classId)
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            // The keys "exterior_rear" and "interior_rearseat" map to the Back and BackSeat
            // fields; the other keys line up by name.
            switch (classId)
            {
                case "exterior_front":
                    _exFrontMedia = null;
                    UploadedExFront = null;
                    break;
                case "exterior_rear":
                    _exBackMedia = null;
                    UploadedExBack = null;
                    break;
                case "exterior_left":
                    _exLeftMedia = null;
                    UploadedExLeft = null;
                    break;
                case "exterior_right":
                    _exRightMedia = null;
                    UploadedExRight = null;
                    break;
                //Interior
                case "interior_dashboard":
                    _inDashboradMedia = null;
                    UploadedInDashborad = null;
                    break;
                case "interior_rearseat":
                    _inBackSeatMedia = null;
                    UploadedInBackSeat = null;
                    break;
                case "interior_windscreen":
                    _windscreenMedia = null;
                    UploadedWindscreen = null;
                    break;
                case "interior_frontseat":
                    _inFrontSeatMedia = null;
                    UploadedInFrontSeat = null;
                    break;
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

        /// <summary>
        /// The photo permission is checked before the gate, so a denied permission returns without
        /// touching IsPressEnabled.
        /// </summary>
        async Task TakePhotoAsync(string classId)
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            // Closing the gate here blocks a second tap, and any clear or submit, while the camera
            // is open.
            IsPressEnabled = false;

            // Only a non-null result changes a slot; on null the slot keeps its earlier photo, if
            // any, and only the gate is released.
            var media = await Utils.TakePhotoAsync();
            if (media != null)
            {
                switch (classId)
                {
                    case "exterior_front":
                        _exFrontMedia = media;
                        // FromStream takes a factory, so each time the preview loads it opens a
                        // fresh rotated stream. The lambda captures the local media, not the
                        // field, so the preview stays tied to the photo taken in this call.
                        UploadedExFront = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "exterior_rear":
                        _exBackMedia = media;
                        UploadedExBack = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "exterior_left":
                        _exLeftMedia = media;
                        UploadedExLeft = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "exterior_right":
                        _exRightMedia = media;
                        UploadedExRight = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    //Interior
                    case "interior_dashboard":
                        _inDashboradMedia = media;
                        UploadedInDashborad = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_rearseat":
                        _inBackSeatMedia = media;
                        UploadedInBackSeat = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_windscreen":
                        _windscreenMedia = media;
                        UploadedWindscreen = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_frontseat":
                        _inFrontSeatMedia = media;
                        UploadedInFrontSeat = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                        break;
                    case "interior_meter":
                        _meterMedia = media;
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

        /// <summary>
        /// Checks run in a fixed order. First all ten files must be present, then the mileage must
        /// be nonzero. For example, nine photos and mileage 120 gives the photos alert; ten photos
        /// and mileage 0 gives the required field alert. Both alerts come before the gate check, so
        /// they can appear even while another action holds the gate. Every exception from the steps
        /// below goes to the catch block.
        /// </summary>
        async Task NextPageAsync()
        {
            try
            {
                if (_meterMedia == null
                || _inFrontSeatMedia == null
                || _inDashboradMedia == null
                || _inBackSeatMedia == null
                || _fuelMedia == null
                || _windscreenMedia == null
                || _exFrontMedia == null
                || _exLeftMedia == null
                || _exRightMedia == null
                || _exBackMedia == null)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseUploadRequiredPhotos, "Ok");
                    return;
                }

                if (MileageReading == 0)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.FillinRequiredField, "Ok");
                    return;
                }

                // The gate is taken only after validation, so a failed validation never leaves
                // IsPressEnabled false.
                if (!IsPressEnabled)
                {
                    return;
                }
                IsPressEnabled = false;

                // Choosing Back skips the whole submission and only releases the gate further
                // down; nothing is sent to the server.
                if (await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.ConfirmSubmission, AppResources.EnsureUploadedAllPhoto, AppResources.Confirm, AppResources.Back))
                {
                    await PopupUtils.ShowLoadingPopupAsync();

                    // The id ties all uploads of this drop-off together. A result of 0 is treated
                    // as no id: the loading popup closes and the gate reopens, the user stays on
                    // this page, and no photo is uploaded.
                    var result = await RequestDropOffMomentId();
                    if (result == 0)
                    {
                        IsPressEnabled = true;
                        await PopupUtils.HideLoadingPopupAsync();
                        return;
                    }

                    // Awaited before the status query, so the query runs only after every upload
                    // task has completed; if any upload fails, the exception skips the status
                    // update and the navigation.
                    await UploadRentalPictureAsync(result);

                    //Call api to check rental status for both renter and dasher
                    var getRentalStatusDto = new GetRentalStatusDTO { CarRentalRequestId = Rental.CarRentalRequestId };
                    // A null status counts as not completed in every branch below, which always
                    // leads to HostUploadedDropOffPhoto.
                    var rentalImageStatus = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(getRentalStatusDto);

                    // Decision, traced. Delivery with OwnerDelivery, or any non-delivery pickup:
                    // renter pickup and renter damaged photos both complete gives
                    // RentalSessionStart, otherwise HostUploadedDropOffPhoto. Delivery with any
                    // other option: dasher damaged photos complete gives DasherStartDelivering,
                    // otherwise HostUploadedDropOffPhoto.
                    if (Rental.PickupMethod == CarPickupMethod.Delivery)
                    {
                        //Owner delivery
                        if (Rental.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                        {
                            if (rentalImageStatus != null
                                && rentalImageStatus.IsRenterPickupPhotoCompleted
                                && rentalImageStatus.IsRenterDamagedPhotoCompleted)
                            {
                                await RentalSessionStartAsync();
                            }
                            else
                            {
                                await HostUploadedDropOffPhotoAsync();
                            }
                        }
                        //Dasher delivery
                        else
                        {
                            if (rentalImageStatus != null
                                && rentalImageStatus.IsDasherDamagedPhotoCompleted)
                            {
                                await DasherStartDeliveringAsync();
                            }
                            else
                            {
                                await HostUploadedDropOffPhotoAsync();
                            }
                        }
                    }
                    //Rent directly
                    else
                    {
                        if (rentalImageStatus != null
                               && rentalImageStatus.IsRenterPickupPhotoCompleted
                               && rentalImageStatus.IsRenterDamagedPhotoCompleted)
                        {
                            await RentalSessionStartAsync();
                        }
                        else
                        {
                            await HostUploadedDropOffPhotoAsync();
                        }
                    }

                    // Each status helper only records success on Rental, and a false result does
                    // not stop the flow, so navigation happens even if the status update was
                    // refused.
                    await PopupUtils.HideLoadingPopupAsync();

                    // Only Delivery combined with DasherDelivery goes to the dasher status page;
                    // every other combination opens the rental session page with the same Rental
                    // object.
                    if (Rental.PickupMethod == CarPickupMethod.Delivery &&
                        Rental.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                    {
                        await CoreMethods.PushPageModel<DasherStatusPageModel>(Rental, false, true);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<RentalSessionPageModel>(Rental, false, true);
                    }

                    // Runs after the push, so this page and the owner delivery details page are
                    // removed beneath the newly shown page rather than popped in front of it.
                    RemovePageBefore();
                }
                // Reached both after a completed submission and after the user picks Back in the
                // confirmation.
                IsPressEnabled = true;
            }
            catch (Exception ex)
            {
                // Hiding the loading popup here also covers failures that happen before it was
                // shown, such as a failing confirmation popup. The exception message is shown to
                // the user as the alert text.
                await PopupUtils.HideLoadingPopupAsync();
                IsPressEnabled = true;
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Removes the first OwnerDeliveryDetailsPage and the first UploadCarPicturesPage from two
        /// stacks. One is the stack of the current page's navigation. The other belongs to the
        /// navigation of the first page in that stack. Each removal is guarded by Any, so
        /// FirstOrDefault never returns null to RemovePage.
        /// </summary>
        private void RemovePageBefore()
        {
            // The null-conditional makes pages null when the current page has no Navigation.
            var pages = ((NavigableElement)CurrentPage).Navigation?.NavigationStack;

            INavigation navigation = (NavigableElement)CurrentPage == null ? null : ((NavigableElement)CurrentPage).Navigation;

            // Navigation taken from the first page of the current stack, or null when the stack is
            // null or empty; its stack is searched separately below.
            INavigation navigationMultiScan = (NavigableElement)(pages?.FirstOrDefault()) == null ? null : ((NavigableElement)(pages?.FirstOrDefault()))?.Navigation;

            #region Remove pages for DropOffVerification
            if (navigationMultiScan != null)
            {
                //Remove Owner Delivery Detail Page
                if (navigationMultiScan.NavigationStack.Any(x => x is OwnerDeliveryDetailsPage))
                    navigationMultiScan.RemovePage(navigationMultiScan.NavigationStack.FirstOrDefault(x => x is OwnerDeliveryDetailsPage));

                //Remove UploadCarPictures Page
                if (navigationMultiScan.NavigationStack.Any(x => x is UploadCarPicturesPage))
                    navigationMultiScan.RemovePage(navigationMultiScan.NavigationStack.FirstOrDefault(x => x is UploadCarPicturesPage));
            }

            // pages is non-null only when navigation was non-null, because both come from the same
            // Navigation property, so navigation can be used here.
            if (pages != null)
            {
                //Remove Owner Delivery Detail Page
                if (pages.Any(x => x is OwnerDeliveryDetailsPage))
                    navigation.RemovePage(pages.FirstOrDefault(x => x is OwnerDeliveryDetailsPage));

                //Remove UploadCarPictures Page
                if (pages.Any(x => x is UploadCarPicturesPage))
                    navigation.RemovePage(pages.FirstOrDefault(x => x is UploadCarPicturesPage));
            }
            #endregion
        }

        /// <summary>
        /// Sends the status as Host with the rental's QR code and request id. Rental.RentalStatus
        /// changes only when the service returns true, so a refused update leaves the local status
        /// as it was.
        /// </summary>
        async Task RentalSessionStartAsync()
        {
            var dto = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.RentalSessionStart,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = Rental.CarRentalRequestId
            };

            bool isUpdateSuccess = await _pickupReturnService.UpdateCarRentalStatus(dto);
            if (isUpdateSuccess)
            {
                Rental.RentalStatus = RentalStatus.RentalSessionStart;
            }
        }

        /// <summary>
        /// Same request shape as RentalSessionStartAsync with HostUploadedDropOffPhoto; the local
        /// status follows the same success-only rule.
        /// </summary>
        async Task HostUploadedDropOffPhotoAsync()
        {
            var dto = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.HostUploadedDropOffPhoto,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = Rental.CarRentalRequestId
            };

            bool isUpdateSuccess = await _pickupReturnService.UpdateCarRentalStatus(dto);
            if (isUpdateSuccess)
            {
                Rental.RentalStatus = RentalStatus.HostUploadedDropOffPhoto;
            }
        }

        /// <summary>
        /// Same request shape and success-only local update, using DasherStartDelivering; the role
        /// sent is still Host.
        /// </summary>
        async Task DasherStartDeliveringAsync()
        {
            var dto = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.DasherStartDelivering,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = Rental.CarRentalRequestId
            };

            bool isUpdateSuccess = await _pickupReturnService.UpdateCarRentalStatus(dto);
            if (isUpdateSuccess)
            {
                Rental.RentalStatus = RentalStatus.DasherStartDelivering;
            }
        }

        /// <summary>
        /// The request carries the entered mileage and the OwnerDropoff moment. Its return value
        /// becomes the CarRentalPhotoMomentId on every upload, and NextPageAsync treats 0 as
        /// failure.
        /// </summary>
        async Task<int> RequestDropOffMomentId()
        {
            var requestMomentIdDto = new RequestMomentIdDTO
            {
                Mileage = MileageReading,
                CarRentalRequestId = Rental.CarRentalRequestId,
                RentalPhotoMoment = RentalPhotoMoment.OwnerDropoff
            };

            return await _renterService.RequestDropOffMomentId(requestMomentIdDto);
        }

        /// <summary>
        /// All uploads start at once and are awaited together. A single failure makes WhenAll
        /// throw, which NextPageAsync catches before the status update and navigation steps can
        /// run; it then hides the loading popup, re-enables the button and shows an alert.
        /// </summary>
        async Task UploadRentalPictureAsync(int id)
        {
            // One task per non-null slot. After the checks in NextPageAsync all ten are set, so
            // ten uploads start. Each DTO gets its own fresh rotated stream. Slots map to photo
            // types by position: front seat to InteriorDriver, back seat to InteriorRear, meter to
            // InstrumentPanel; the rest match by name.
            List<Task> uploadTasks = new List<Task>();
            //Exterior
            if (_exFrontMedia != null)
            {
                var renterDropoffFrontDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorFront,
                    Photo = _exFrontMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadFrontTask = _renterService.RenterDropOffAndUploadImages(renterDropoffFrontDTO);
                uploadTasks.Add(uploadFrontTask);
            }
            if (_exLeftMedia != null)
            {
                var renterDropoffLeftDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorLeft,
                    Photo = _exLeftMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadLeftTask = _renterService.RenterDropOffAndUploadImages(renterDropoffLeftDTO);
                uploadTasks.Add(uploadLeftTask);
            }
            if (_exBackMedia != null)
            {
                var renterDropoffBackDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorRear,
                    Photo = _exBackMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadBackTask = _renterService.RenterDropOffAndUploadImages(renterDropoffBackDTO);
                uploadTasks.Add(uploadBackTask);
            }
            if (_exRightMedia != null)
            {
                var renterDropoffRightDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.ExteriorRight,
                    Photo = _exRightMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadRightTask = _renterService.RenterDropOffAndUploadImages(renterDropoffRightDTO);
                uploadTasks.Add(uploadRightTask);
            }
            //Interior
            if (_inDashboradMedia != null)
            {
                var renterDropoffDashboradDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.Dashboard,
                    Photo = _inDashboradMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadDasboardTask = _renterService.RenterDropOffAndUploadImages(renterDropoffDashboradDTO);
                uploadTasks.Add(uploadDasboardTask);
            }
            if (_inFrontSeatMedia != null)
            {
                var renterDropoffFrontSeatDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.InteriorDriver,
                    Photo = _inFrontSeatMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadFrontSeatTask = _renterService.RenterDropOffAndUploadImages(renterDropoffFrontSeatDTO);
                uploadTasks.Add(uploadFrontSeatTask);
            }
            if (_inBackSeatMedia != null)
            {
                var renterDropoffBackSeatDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.InteriorRear,
                    Photo = _inBackSeatMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadBackSeatTask = _renterService.RenterDropOffAndUploadImages(renterDropoffBackSeatDTO);
                uploadTasks.Add(uploadBackSeatTask);
            }
            if (_windscreenMedia != null)
            {
                var renterDropoffWindscreenDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.Windscreen,
                    Photo = _windscreenMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadWindscreenTask = _renterService.RenterDropOffAndUploadImages(renterDropoffWindscreenDTO);
                uploadTasks.Add(uploadWindscreenTask);
            }
            if (_meterMedia != null)
            {
                var renterDropoffMeterDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.InstrumentPanel,
                    Photo = _meterMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadMeterTask = _renterService.RenterDropOffAndUploadImages(renterDropoffMeterDTO);
                uploadTasks.Add(uploadMeterTask);
            }
            if (_fuelMedia != null)
            {
                var renterDropoffFuelDTO = new RenterDropoffDTO
                {
                    CarRentalPhotoMomentId = id,
                    CarPhotoType = CarPhotoType.Fuel,
                    Photo = _fuelMedia.GetStreamWithImageRotatedForExternalStorage()
                };
                var uploadFuelTask = _renterService.RenterDropOffAndUploadImages(renterDropoffFuelDTO);
                uploadTasks.Add(uploadFuelTask);
            }

            // Completes only when every started upload has finished; with an empty list it
            // completes at once.
            await Task.WhenAll(uploadTasks);
        }
        #endregion
    }
}
