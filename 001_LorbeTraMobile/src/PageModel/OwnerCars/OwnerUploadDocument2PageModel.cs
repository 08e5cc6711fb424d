/*
 * Drives the photo step for listing or editing a car. It keeps one displayed image, one picked
 * MediaFile and one error flag per photo slot, and the commands name each slot by a string class
 * id such as "exterior_front". TakePhotoCommand shows a guidance popup, then a gallery-or-camera
 * choice, and stores the result in the named slot; ClearPhotoCommand empties a slot. Init takes
 * either a bare car id for a new car or a CarViewModel, whose stored image URLs are shown and
 * which switches on update mode. NextPageCommand checks ten required slots, uploads each newly
 * picked file through ICarOwnerService, then either pushes the OTP page or returns to the previous
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.OwnerCars;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    /// <summary>
    /// The Uploaded* properties are what the view shows, and the private MediaFile fields are what
    /// NextPageAsync sends. The two can differ: an image loaded from a stored URL has a preview but
    /// no MediaFile, so it is shown but not uploaded again.
    /// </summary>
    public class OwnerUploadDocument2PageModel : BasePageModel
    {
        /// <summary>
        /// Injected through the constructor. It is used only in NextPageAsync: AddCarPhoto for each
        /// picked photo, and UpdateCarReviewStatus when an edit sends no photos.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;
        #region Cover

        private ICommand _nextPageCommand;
        /// <summary>
        /// Bound to the continue action and wired to NextPageAsync in the constructor. Like every
        /// property in this class, the setter skips the change notification when the new value
        /// equals the current one.
        /// </summary>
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
                RaisePropertyChanged(() => NextPageCommand);
            }
        }

        private ICommand _takePhotoCommand;
        /// <summary>
        /// Bound to each photo slot. The command parameter is the slot's class id, which
        /// TakePhotoAsync matches against the same literals used in ClearPhotoAsync.
        /// </summary>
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
                RaisePropertyChanged(() => TakePhotoCommand);
            }
        }

        private ICommand _clearPhotoCommand;
        /// <summary>
        /// Clears one slot by class id. An id that no case matches falls through the switch and
        /// changes nothing.
        /// </summary>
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
                RaisePropertyChanged(() => ClearPhotoCommand);
            }
        }


        private ImageSource _uploadedCoverPhoto;
        /// <summary>
        /// Preview for the cover slot. It holds either a URI source set in Init from the stored
        /// photo or a stream source built from a picked file. NextPageAsync only tests it for null
        /// as part of its required-photo check.
        /// </summary>
        public ImageSource UploadedCoverPhoto
        {
            get => _uploadedCoverPhoto;
            set
            {
                if (Equals(_uploadedCoverPhoto, value))
                {
                    return;
                }

                _uploadedCoverPhoto = value;
                RaisePropertyChanged(() => UploadedCoverPhoto);
            }
        }
        /// <summary>
        /// Picked cover file. It is non-null only after a successful pick on this page, and it is
        /// the only thing NextPageAsync uploads for the cover type.
        /// </summary>
        private MediaFile _coverPhotoMedia;
        private bool _isShowingCoverPhotoError;
        /// <summary>
        /// Shows the cover slot's error. Init sets it from whether a stored cover URL was found,
        /// and a successful pick sets it false. Clearing the slot leaves it unchanged.
        /// </summary>
        public bool IsShowingCoverPhotoError
        {
            get => _isShowingCoverPhotoError;
            set
            {
                if (_isShowingCoverPhotoError == value)
                {
                    return;
                }

                _isShowingCoverPhotoError = value;
                RaisePropertyChanged(() => IsShowingCoverPhotoError);
            }
        }

        private int _carId;
        /// <summary>
        /// Id of the car the photos belong to. It is copied into every AddCarPhotoDTO and passed to
        /// the OTP page. It stays 0 if Init receives neither an int nor a CarViewModel.
        /// </summary>
        public int CarId
        {
            get => _carId;
            set
            {
                if (_carId == value)
                {
                    return;
                }

                _carId = value;
                RaisePropertyChanged(() => CarId);
            }
        }

        private CarViewModel _carVm;
        /// <summary>
        /// Non-null only in update mode. Its ImageUrlList feeds the previews in Init and the
        /// lookups in CheckShouldUpdate, and its Id is used for the review status update.
        /// </summary>
        public CarViewModel CarVm
        {
            get => _carVm;
            set
            {
                if (Equals(_carVm, value))
                {
                    return;
                }

                _carVm = value;
                RaisePropertyChanged(() => CarVm);
            }
        }

        #endregion


        #region Exterior 
     

        private ImageSource _uploadedExFront;
        /// <summary>
        /// The required exterior slots are front, left, back and right. NextPageAsync will not
        /// continue while any of these previews is null.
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
                RaisePropertyChanged(() => UploadedExFront);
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
                RaisePropertyChanged(() => UploadedExLeft);
            }
        }
        private ImageSource _uploadedExBack;
        /// <summary>
        /// Back view. Its class id is "exterior_rear" and its upload type is
        /// CarPhotoType.ExteriorRear, while the fields use the word Back.
        /// </summary>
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
                RaisePropertyChanged(() => UploadedExBack);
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
                RaisePropertyChanged(() => UploadedExRight);
            }
        }
        private ImageSource _uploadedExFrontRight;
        /// <summary>
        /// The four diagonal exterior slots (front right, front left, back right, back left) are
        /// not part of the required check in NextPageAsync. Each is uploaded only when a file was
        /// picked for it.
        /// </summary>
        public ImageSource UploadedExFrontRight
        {
            get => _uploadedExFrontRight;
            set
            {
                if (Equals(_uploadedExFrontRight, value))
                {
                    return;
                }

                _uploadedExFrontRight = value;
                RaisePropertyChanged(() => UploadedExFrontRight);
            }
        }
        private ImageSource _uploadedExFrontLeft;
        public ImageSource UploadedExFrontLeft
        {
            get => _uploadedExFrontLeft;
            set
            {
                if (Equals(_uploadedExFrontLeft, value))
                {
                    return;
                }

                _uploadedExFrontLeft = value;
                RaisePropertyChanged(() => UploadedExFrontLeft);
            }
        }
        private ImageSource _uploadedExBackRight;
        public ImageSource UploadedExBackRight
        {
            get => _uploadedExBackRight;
            set
            {
                if (Equals(_uploadedExBackRight, value))
                {
                    return;
                }

                _uploadedExBackRight = value;
                RaisePropertyChanged(() => UploadedExBackRight);
            }
        }
        private ImageSource _uploadedExBackLeft;
        public ImageSource UploadedExBackLeft
        {
            get => _uploadedExBackLeft;
            set
            {
                if (Equals(_uploadedExBackLeft, value))
                {
                    return;
                }

                _uploadedExBackLeft = value;
                RaisePropertyChanged(() => UploadedExBackLeft);
            }
        }

        /// <summary>
        /// Picked files for the exterior slots, one per preview above. ClearPhotoAsync nulls a file
        /// together with its preview, so a cleared slot is not uploaded.
        /// </summary>
        private MediaFile _exFrontMedia;
        private MediaFile _exLeftMedia;
        private MediaFile _exBackMedia;
        private MediaFile _exRightMedia;
        private MediaFile _exFrontRightMedia;
        private MediaFile _exFrontLeftMedia;
        private MediaFile _exBackRightMedia;
        private MediaFile _exBackLeftMedia;

        private bool _isShowingExFrontError;
        /// <summary>
        /// Init sets the exterior error flags from which stored URLs were missing, diagonal slots
        /// included. Each flag is set false when a photo is picked for its slot.
        /// </summary>
        public bool IsShowingExFrontError
        {
            get => _isShowingExFrontError;
            set
            {
                if (_isShowingExFrontError == value)
                {
                    return;
                }

                _isShowingExFrontError = value;
                RaisePropertyChanged(() => IsShowingExFrontError);
            }
        }

        private bool _isShowingExLeftError;
        public bool IsShowingExLeftError
        {
            get => _isShowingExLeftError;
            set
            {
                if (_isShowingExLeftError == value)
                {
                    return;
                }

                _isShowingExLeftError = value;
                RaisePropertyChanged(() => IsShowingExLeftError);
            }
        }
        private bool _isShowingExBackError;
        public bool IsShowingExBackError
        {
            get => _isShowingExBackError;
            set
            {
                if (_isShowingExBackError == value)
                {
                    return;
                }

                _isShowingExBackError = value;
                RaisePropertyChanged(() => IsShowingExBackError);
            }
        }

        private bool _isShowingExRightError;
        public bool IsShowingExRightError
        {
            get => _isShowingExRightError;
            set
            {
                if (_isShowingExRightError == value)
                {
                    return;
                }

                _isShowingExRightError = value;
                RaisePropertyChanged(() => IsShowingExRightError);
            }
        }

        private bool _isShowingExFrontRightError;
        /// <summary>
        /// True after Init for an edited car without a stored front-right photo, even though this
        /// slot is not required to continue.
        /// </summary>
        public bool IsShowingExFrontRightError
        {
            get => _isShowingExFrontRightError;
            set
            {
                if (_isShowingExFrontRightError == value)
                {
                    return;
                }

                _isShowingExFrontRightError = value;
                RaisePropertyChanged(() => IsShowingExFrontRightError);
            }
        }

        private bool _isShowingExFrontLeftError;
        public bool IsShowingExFrontLeftError
        {
            get => _isShowingExFrontLeftError;
            set
            {
                if (_isShowingExFrontLeftError == value)
                {
                    return;
                }

                _isShowingExFrontLeftError = value;
                RaisePropertyChanged(() => IsShowingExFrontLeftError);
            }
        }

        private bool _isShowingExBackRightError;
        public bool IsShowingExBackRightError
        {
            get => _isShowingExBackRightError;
            set
            {
                if (_isShowingExBackRightError == value)
                {
                    return;
                }

                _isShowingExBackRightError = value;
                RaisePropertyChanged(() => IsShowingExBackRightError);
            }
        }

        private bool _isShowingExBackLeftError;
        public bool IsShowingExBackLeftError
        {
            get => _isShowingExBackLeftError;
            set
            {
                if (_isShowingExBackLeftError == value)
                {
                    return;
                }

                _isShowingExBackLeftError = value;
                RaisePropertyChanged(() => IsShowingExBackLeftError);
            }
        }

        #endregion
        #region Interior

        private ImageSource _uploadedInDashborad;
        /// <summary>
        /// Dashboard preview, class id "interior_dashboard", uploaded as CarPhotoType.Dashboard. It
        /// is required by NextPageAsync.
        /// </summary>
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
                RaisePropertyChanged(() => UploadedInDashborad);
            }
        }
        private ImageSource _uploadedInBackSeat;
        /// <summary>
        /// Rear seat preview, class id "interior_rearseat", uploaded as CarPhotoType.InteriorRear.
        /// It is required to continue.
        /// </summary>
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
                RaisePropertyChanged(() => UploadedInBackSeat);
            }
        }
        private ImageSource _uploadedInDriverSeat;
        /// <summary>
        /// Driver seat preview, class id "interior_driverseat", uploaded as
        /// CarPhotoType.InteriorDriver. It is required to continue.
        /// </summary>
        public ImageSource UploadedInDriverSeat
        {
            get => _uploadedInDriverSeat;
            set
            {
                if (Equals(_uploadedInDriverSeat, value))
                {
                    return;
                }

                _uploadedInDriverSeat = value;
                RaisePropertyChanged(() => UploadedInDriverSeat);
            }
        }
        private ImageSource _uploadedOptional;
        /// <summary>
        /// Preview for the free interior slot, class id "interior_optional". It is not required to
        /// continue. It is the only slot whose guidance comes from OptionalGuidancePopupPage rather
        /// than CarAnglePopupPage.
        /// </summary>
        public ImageSource UploadedOptional
        {
            get => _uploadedOptional;
            set
            {
                if (Equals(_uploadedOptional, value))
                {
                    return;
                }

                _uploadedOptional = value;
                RaisePropertyChanged(() => UploadedOptional);
            }
        }
        /// <summary>
        /// Picked interior files. Each is uploaded under its own CarPhotoType when it is non-null.
        /// </summary>
        private MediaFile _inDashboradMedia;
        private MediaFile _inBackSeatMedia;
        private MediaFile _inDriverSeatMedia;
        private MediaFile _optionalMedia;

        private bool _isShowingInDashboardError;
        public bool IsShowingInDashboardError
        {
            get => _isShowingInDashboardError;
            set
            {
                if (_isShowingInDashboardError == value)
                {
                    return;
                }

                _isShowingInDashboardError = value;
                RaisePropertyChanged(() => IsShowingInDashboardError);
            }
        }

        private bool _isShowingInBackError;
        public bool IsShowingInBackError
        {
            get => _isShowingInBackError;
            set
            {
                if (_isShowingInBackError == value)
                {
                    return;
                }

                _isShowingInBackError = value;
                RaisePropertyChanged(() => IsShowingInBackError);
            }
        }

        private bool _isShowingInDriverError;
        public bool IsShowingInDriverError
        {
            get => _isShowingInDriverError;
            set
            {
                if (_isShowingInDriverError == value)
                {
                    return;
                }

                _isShowingInDriverError = value;
                RaisePropertyChanged(() => IsShowingInDriverError);
            }
        }

        private bool _isShowingOptionalError;
        /// <summary>
        /// Init sets this true when no stored Optional URL exists, even though NextPageAsync does
        /// not require that slot.
        /// </summary>
        public bool IsShowingOptionalError
        {
            get => _isShowingOptionalError;
            set
            {
                if (_isShowingOptionalError == value)
                {
                    return;
                }

                _isShowingOptionalError = value;
                RaisePropertyChanged(() => IsShowingOptionalError);
            }
        }

        #endregion

        #region Card For Availability

        private ImageSource _uploadedPanel;
        /// <summary>
        /// Instrument panel preview, class id "instrument_panel", uploaded as
        /// CarPhotoType.InstrumentPanel. It is required to continue.
        /// </summary>
        public ImageSource UploadedPanel
        {
            get => _uploadedPanel;
            set
            {
                if (Equals(_uploadedPanel, value))
                {
                    return;
                }

                _uploadedPanel = value;
                RaisePropertyChanged(() => UploadedPanel);
            }
        }
        private ImageSource _uploadedBoot;
        /// <summary>
        /// Boot preview, class id "boot". It is required by NextPageAsync.
        /// </summary>
        public ImageSource UploadedBoot
        {
            get => _uploadedBoot;
            set
            {
                if (Equals(_uploadedBoot, value))
                {
                    return;
                }

                _uploadedBoot = value;
                RaisePropertyChanged(() => UploadedBoot);
            }
        }
        /// <summary>
        /// Picked files for the panel and boot slots. They stay null until a pick succeeds.
        /// </summary>
        private MediaFile _panelMedia;
        private MediaFile _bootMedia;

        private bool _isShowingPanelError;
        public bool IsShowingPanelError
        {
            get => _isShowingPanelError;
            set
            {
                if (_isShowingPanelError == value)
                {
                    return;
                }

                _isShowingPanelError = value;
                RaisePropertyChanged(() => IsShowingPanelError);
            }
        }

        private bool _isShowingBootError;
        public bool IsShowingBootError
        {
            get => _isShowingBootError;
            set
            {
                if (_isShowingBootError == value)
                {
                    return;
                }

                _isShowingBootError = value;
                RaisePropertyChanged(() => IsShowingBootError);
            }
        }

        private bool _isUpdateMode;
        /// <summary>
        /// Set true only by Init when it receives a CarViewModel. It decides how NextPageAsync
        /// ends: for an edited car it pops back, possibly after a review status update; otherwise
        /// it pushes the OTP page.
        /// </summary>
        public bool IsUpdateMode
        {
            get => _isUpdateMode;
            set
            {
                if (_isUpdateMode == value)
                {
                    return;
                }

                _isUpdateMode = value;
                RaisePropertyChanged(() => IsUpdateMode);
            }
        }

        #endregion



        /// <summary>
        /// Builds the three commands once. Each photo lambda calls ToString on the command
        /// parameter, so the view must pass a non-null class id.
        /// </summary>
        public OwnerUploadDocument2PageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            // The parameter arrives as object; ToString turns it into the class id string the
            // switch statements compare against.
            TakePhotoCommand = new Command(async (classId) => await TakePhotoAsync(classId.ToString()));
            ClearPhotoCommand = new Command(async (classId) => await ClearPhotoAsync(classId.ToString()));
            // Command.Execute does not wait for the async work it starts. A second tap can
            // therefore arrive while a run is still going, and the IsPressEnabled checks turn such
            // taps away.
            NextPageCommand = new Command(async () => await NextPageAsync());

        }

        /// <summary>
        /// Accepts two kinds of navigation data. An int is taken as the id of a car being created.
        /// A CarViewModel puts the page into update mode, and if it carries stored image URLs,
        /// every slot that has one is filled and each slot's error flag is set from whether it was
        /// found. Any other data leaves CarId at its current value and update mode off.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            if (initData is int id)
            {
                CarId = id;
            }

            // A separate type test from the int case; one object cannot match both patterns.
            if (initData is CarViewModel vm)
            {
                // Update mode is turned on before the empty-list check, so an edit with no stored
                // photos still ends by popping back.
                IsUpdateMode = true;
                CarVm = vm;
                // CarId comes from the view model, so uploads target the car being edited.
                CarId = vm.Id;
                // With no stored URLs the method stops here. No loading popup is shown and every
                // error flag keeps its default false, so no slot shows an error until the user
                // acts.
                if (vm.ImageUrlList == null || vm.ImageUrlList.Count == 0)
                {
                    return;
                }
                // The loading popup covers the lookups below, which are in-memory LINQ queries
                // over ImageUrlList that each build a URI image source.
                await PopupUtils.ShowLoadingPopupAsync("Loading...");

                // Each slot is looked up by CarPhotoType with FirstOrDefault, so if the list holds
                // several entries of one type only the first is shown. The Uri constructor needs
                // an absolute URL string and throws on a malformed one. A stored URL sets only the
                // preview; the MediaFile field stays null, so the photo is not sent again unless
                // the user picks a new one.
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorFront)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExFront = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorFront)?.FirstOrDefault()?.ImageUrl));
                }

                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorLeft)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExLeft = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorLeft)?.FirstOrDefault()?.ImageUrl));
                }

                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorRight)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExRight = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorRight)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorRear)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExBack = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorRear)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorFrontRightOptional)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExFrontRight = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorFrontRightOptional)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorFrontLeftOptional)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExFrontLeft = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorFrontLeftOptional)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorBackRightOptional)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExBackRight = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorBackRightOptional)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorBackLeftOptional)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedExBackLeft = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.ExteriorBackLeftOptional)?.FirstOrDefault()?.ImageUrl));
                }

                // Error flags follow the lookups, and any slot with no stored URL is flagged.
                // Example: a list holding only ExteriorFront and CoverPhoto leaves
                // IsShowingExFrontError false and the other seven exterior flags true.
                IsShowingExFrontError = UploadedExFront == null;
                IsShowingExLeftError = UploadedExLeft == null;
                IsShowingExRightError = UploadedExRight == null;
                IsShowingExBackError = UploadedExBack == null;
                IsShowingExFrontRightError = UploadedExFrontRight == null;
                IsShowingExFrontLeftError = UploadedExFrontLeft == null;
                IsShowingExBackRightError = UploadedExBackRight == null;
                IsShowingExBackLeftError = UploadedExBackLeft == null;

                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.Dashboard)?.FirstOrDefault()?.ImageUrl != null)
                {
                    // ImageUrlList is read here without the null-conditional; the empty check
                    // above has already returned when it was null.
                    UploadedInDashborad = ImageSource.FromUri(new Uri(vm.ImageUrlList.Where(x => x.Type == CarPhotoType.Dashboard)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.InteriorRear)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedInBackSeat = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.InteriorRear)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.InteriorDriver)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedInDriverSeat = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.InteriorDriver)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.Optional)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedOptional = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.Optional)?.FirstOrDefault()?.ImageUrl));
                }

                // The interior flags, including the flag for the optional slot, are set the same
                // way as the exterior ones.
                IsShowingInDashboardError = UploadedInDashborad == null;
                IsShowingInBackError = UploadedInBackSeat == null;
                IsShowingInDriverError = UploadedInDriverSeat == null;
                IsShowingOptionalError = UploadedOptional == null;

                // The instrument panel and boot previews are matched by their own CarPhotoType
                // values.
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.InstrumentPanel)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedPanel = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.InstrumentPanel)?.FirstOrDefault()?.ImageUrl));
                }
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.Boot)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedBoot = ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.Boot)?.FirstOrDefault()?.ImageUrl));
                }

                IsShowingPanelError = UploadedPanel == null;
                IsShowingBootError = UploadedBoot == null;

                // The cover photo is matched by CarPhotoType.CoverPhoto, apart from the exterior
                // entries.
                if (vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.CoverPhoto)?.FirstOrDefault()?.ImageUrl != null)
                {
                    UploadedCoverPhoto =
                        ImageSource.FromUri(new Uri(vm.ImageUrlList?.Where(x => x.Type == CarPhotoType.CoverPhoto)?.FirstOrDefault()?.ImageUrl));
                }

                IsShowingCoverPhotoError = UploadedCoverPhoto == null;

                // Reached only on the path that showed the popup, so showing and hiding stay
                // paired.
                await PopupUtils.HideLoadingPopupAsync();

            }
        }
        /// <summary>
        /// Runs each time the view appears, not only the first time. The removal of earlier pages
        /// is therefore repeated whenever this page comes back into view.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Runs after the base call; see RemovePageBefore for which pages go.
            RemovePageBefore();
        }
        
        /// <summary>
        /// Empties one slot. Both the picked file and the preview become null, so the slot is
        /// neither uploaded nor counted as present by the required check in NextPageAsync. The
        /// error flag is not touched. The press guard is taken and released within the same call.
        /// </summary>
        private async Task ClearPhotoAsync(string classId)
        {
            // Ignores the tap while another command holds the shared press flag.
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            // The class ids match those in TakePhotoAsync. "exterior_rear" maps to the Back fields
            // and "interior_rearseat" to the BackSeat fields.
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
                case "exterior_front_right":
                    _exFrontRightMedia = null;
                    UploadedExFrontRight = null;
                    break;
                case "exterior_front_left":
                    _exFrontLeftMedia = null;
                    UploadedExFrontLeft = null;
                    break;
                case "exterior_back_right":
                    _exBackRightMedia = null;
                    UploadedExBackRight = null;
                    break;
                case "exterior_back_left":
                    _exBackLeftMedia = null;
                    UploadedExBackLeft = null;
                    break;
                case "interior_dashboard":
                    _inDashboradMedia = null;
                    UploadedInDashborad = null;
                    break;
                case "interior_rearseat":
                    _inBackSeatMedia = null;
                    UploadedInBackSeat = null;
                    break;
                case "interior_optional":
                    _optionalMedia = null;
                    UploadedOptional = null;
                    break;
                case "interior_driverseat":
                    _inDriverSeatMedia = null;
                    UploadedInDriverSeat = null;
                    break;
                case "instrument_panel":
                    _panelMedia = null;
                    UploadedPanel = null;
                    break;
                case "coverPhoto":
                    _coverPhotoMedia = null;
                    UploadedCoverPhoto = null;
                    break;
                case "boot":
                    _bootMedia = null;
                    UploadedBoot = null;
                    break;
            }
            // Released whether or not a case matched.
            IsPressEnabled = true;
        }
        /// <summary>
        /// Runs the pick flow for one slot: permission check, press guard, a guidance popup chosen
        /// by class id, then a gallery-or-camera list, and finally storing the file and preview in
        /// the slot named by classId. The guidance popup is awaited, but the list and the pick are
        /// queued on the main thread. The method therefore returns, and re-enables presses, before
        /// the user has chosen a source.
        /// </summary>
        private async Task TakePhotoAsync(string classId)
        {
            // Permission is checked before the press guard. A denied permission returns without
            // taking the guard and leaves IsPressEnabled as it was.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            // Taken here and released at the end of the method, not after the pick.
            IsPressEnabled = false;
            string guidancePhoto = null;
            // Chooses the sample image for CarAnglePopupPage. An id not listed here, including
            // "interior_optional", leaves guidancePhoto null; the optional slot uses its own popup
            // below.
            switch (classId)
            {
                case "coverPhoto":
                    guidancePhoto = "sample_cover_photo.jpg";
                    break;
                case "exterior_front":
                    guidancePhoto = "sample_front.jpg";
                    break;
                case "exterior_rear":
                    guidancePhoto = "sample_back.jpg";
                    break;
                case "exterior_left":
                    guidancePhoto = "sample_left.jpg";
                    break;
                case "exterior_right":
                    guidancePhoto = "sample_right.jpg";
                    break;
                case "exterior_front_right":
                    guidancePhoto = "sample_front_right.jpg";
                    break;
                case "exterior_front_left":
                    guidancePhoto = "sample_cover_photo.jpg";
                    break;
                case "exterior_back_right":
                    guidancePhoto = "sample_back_right.jpg";
                    break;
                case "exterior_back_left":
                    guidancePhoto = "sample_back_left.jpg";
                    break;
                case "interior_dashboard":
                    guidancePhoto = "sample_dashboard.jpg";
                    break;
                case "interior_rearseat":
                    guidancePhoto = "sample_back_seat.jpg";
                    break;
                case "interior_driverseat":
                    guidancePhoto = "sample_driver_seat.jpg";
                    break;
                case "instrument_panel":
                    guidancePhoto = "sample_meter.jpg";
                    break;
                case "boot":
                    guidancePhoto = "sample_boot.jpg";
                    break;
            }
            // Receives the bool the guidance popup completes with. The selection list is shown
            // only when it is true.
            var result = false;
            // The optional slot gets OptionalGuidancePopupPage; every other id gets
            // CarAnglePopupPage. Both are pushed through Rg.Plugins.Popup and awaited through
            // PopupClosedTask.
            if (classId == "interior_optional")
            {
                var popup = new OptionalGuidancePopupPage();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
                result = await popup.PopupClosedTask;
            }
            else
            {
                // Image is set to the sample file name chosen in the switch above.
                var popup = new CarAnglePopupPage()
                {
                    Image = guidancePhoto
                };
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
                result = await popup.PopupClosedTask;
            }
            // The rest is queued onto the main thread rather than awaited, so the line after this
            // call runs as soon as the work is queued.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var pickPhoto = AppResources.SelectPhoto;
                var camera = AppResources.Camera;
                var cancel = AppResources.Cancel;
                // Two options: gallery first, camera second. Their values are localized strings,
                // and the returned selection is compared against the same strings below, so labels
                // and matching agree in every language.
                var items = new List<SelectionModel>();
                items.Add(new SelectionModel()
                {
                    Value = pickPhoto
                });
                items.Add(new SelectionModel()
                {
                    Value = camera
                });

                // When the popup result is false nothing further happens and the slot keeps its
                // state.
                if (result)
                {
                    // Awaits the user's choice from the list titled with the localized ChooseOne
                    // text.
                    var selectedOption = await PopupUtils.ShowSelectListPopupAsync(items, AppResources.ChooseOne);
                    // A null or empty result leaves every slot as it was.
                    if (!string.IsNullOrEmpty(selectedOption))
                    {
                        // Starts null, so a selection equal to neither label leaves the slot
                        // alone.
                        MediaFile media = null;
                        // The pick is queued once more on the main thread. media is captured by
                        // the lambdas below, so each slot's preview keeps a reference to this
                        // file.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Gallery and camera are told apart only by the localized label text.
                            if (selectedOption == camera)
                            {
                                media = await Utils.TakePhotoAsync();
                            }
                            else if (selectedOption == pickPhoto)
                            {
                                media = await Utils.ChooseFromGallery();
                            }
                            // State changes only when a file came back. The slot's MediaFile, its
                            // preview and its error flag are then set together.
                            if (media != null)
                            {
                                switch (classId)
                                {
                                    case "coverPhoto":
                                        _coverPhotoMedia = media;
                                        // The preview is a stream source whose factory reopens the
                                        // rotated stream each time the image loads, so it does not
                                        // depend on one stream staying open. NextPageAsync calls
                                        // the same method again to get the upload stream.
                                        UploadedCoverPhoto = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingCoverPhotoError = false;
                                        break;
                                    case "exterior_front":
                                        _exFrontMedia = media;
                                        UploadedExFront = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExFrontError = false;
                                        break;
                                    case "exterior_rear":
                                        _exBackMedia = media;
                                        UploadedExBack = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExBackError = false;
                                        break;
                                    case "exterior_left":
                                        _exLeftMedia = media;
                                        UploadedExLeft = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExLeftError = false;
                                        break;
                                    case "exterior_right":
                                        _exRightMedia = media;
                                        UploadedExRight = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExRightError = false;
                                        break;
                                    case "exterior_front_right":
                                        _exFrontRightMedia = media;
                                        UploadedExFrontRight = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExFrontRightError = false;
                                        break;
                                    case "exterior_front_left":
                                        _exFrontLeftMedia = media;
                                        UploadedExFrontLeft = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExFrontLeftError = false;
                                        break;
                                    case "exterior_back_right":
                                        _exBackRightMedia = media;
                                        UploadedExBackRight = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExBackRightError = false;
                                        break;
                                    case "exterior_back_left":
                                        _exBackLeftMedia = media;
                                        UploadedExBackLeft = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingExBackLeftError = false;
                                        break;


                                    case "interior_dashboard":
                                        _inDashboradMedia = media;
                                        UploadedInDashborad = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingInDashboardError = false;
                                        break;
                                    case "interior_rearseat":
                                        _inBackSeatMedia = media;
                                        UploadedInBackSeat = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingInBackError = false;
                                        break;
                                    // The optional slot is stored like the others, but
                                    // NextPageAsync's required-photo test does not check it.
                                    case "interior_optional":
                                        _optionalMedia = media;
                                        UploadedOptional = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingOptionalError = false;
                                        break;
                                    case "interior_driverseat":
                                        _inDriverSeatMedia = media;
                                        UploadedInDriverSeat = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingInDriverError = false;
                                        break;
                                    case "instrument_panel":
                                        _panelMedia = media;
                                        UploadedPanel = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingPanelError = false;
                                        break;
                                    case "boot":
                                        _bootMedia = media;
                                        UploadedBoot = ImageSource.FromStream(() => media.GetStreamWithImageRotatedForExternalStorage());
                                        IsShowingBootError = false;
                                        break;
                                }
                            }
                        });

                    }
                }
            });

            // Reached once the guidance popup has closed and the list work is queued. The gallery
            // or camera step may still be running at this point.
            IsPressEnabled = true;
        }

        /// <summary>
        /// Decides whether a photo type may be uploaded. With no car view model (a new car) every
        /// type qualifies. When editing, types with a stored entry in CarVm.ImageUrlList qualify
        /// too, so a stored photo that was cleared and retaken is sent by NextPageAsync. Only a
        /// newly picked MediaFile is ever sent.
        /// </summary>
        private bool CheckShouldUpdate(CarPhotoType type)
        {

            // A new car has no stored list to compare against.
            if (CarVm == null)
            {
                return true;
            }

            // A type with no stored entry in the edited car's list.
            if (CarVm.ImageUrlList?.FirstOrDefault(x => x.Type == type) == null)
            {
                return true;
            }

            // A type that already has a stored entry also yields true. Every branch therefore
            // returns true, and the upload decision in NextPageAsync rests only on whether the
            // slot's MediaFile is non-null.
            return true;
        }

        /// <summary>
        /// Validates, uploads and moves on. All ten required previews must be non-null. Each slot
        /// with a picked MediaFile then gets an AddCarPhoto call, the calls run at once and are
        /// awaited together, and the page either pushes the OTP page for a new car or returns for
        /// an edited one.
        /// </summary>
        private async Task NextPageAsync()
        {
            // Required slots: boot, instrument panel, driver seat, dashboard, rear seat, the four
            // straight exterior views and the cover. The check reads the previews, so in update
            // mode images from stored URLs count as present without any MediaFile.
            if (UploadedBoot == null || UploadedPanel == null || UploadedInDriverSeat == null || UploadedInDashborad == null || UploadedInBackSeat == null || UploadedExFront == null || UploadedExLeft == null || UploadedExRight == null || UploadedExBack == null || UploadedCoverPhoto == null)
            {
                // The alert is awaited, and the method returns without touching the press flag.
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.PleaseUploadRequiredPhotos, "Ok");
                return;
            }
            // The required test runs before this guard, so the alert can appear even while another
            // command holds the press flag.
            if (!IsPressEnabled)
            {
                return;
            }

            // Held through upload and navigation, unlike TakePhotoAsync, which releases it before
            // the pick.
            IsPressEnabled = false;
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            // Collects one task per photo to send. Its count later separates an edit that changed
            // no photo from one that did.
            var tasksList = new List<Task>();
            #region Cover 

            // Each block builds a new DTO with the car id, the slot's type and a newly opened
            // rotated stream. AddCarPhoto is called at once, so uploads start as the blocks run
            // and overlap one another.
            if (CheckShouldUpdate(CarPhotoType.ExteriorFront) && _exFrontMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorFront;
                // A fresh stream for the upload, separate from the ones the preview opens.
                addCarPhotoParams.Photo = _exFrontMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            if (CheckShouldUpdate(CarPhotoType.ExteriorLeft) && _exLeftMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorLeft;
                addCarPhotoParams.Photo = _exLeftMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            if (CheckShouldUpdate(CarPhotoType.ExteriorRear) && _exBackMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorRear;
                addCarPhotoParams.Photo = _exBackMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            if (CheckShouldUpdate(CarPhotoType.ExteriorRight) && _exRightMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorRight;
                addCarPhotoParams.Photo = _exRightMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            // The optional diagonal views are sent the same way when a file was picked.
            if (CheckShouldUpdate(CarPhotoType.ExteriorFrontRightOptional) && _exFrontRightMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorFrontRightOptional;
                addCarPhotoParams.Photo = _exFrontRightMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }


            if (CheckShouldUpdate(CarPhotoType.ExteriorFrontLeftOptional) && _exFrontLeftMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorFrontLeftOptional;
                addCarPhotoParams.Photo = _exFrontLeftMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }


            if (CheckShouldUpdate(CarPhotoType.ExteriorBackRightOptional) && _exBackRightMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorBackRightOptional;
                addCarPhotoParams.Photo = _exBackRightMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }


            if (CheckShouldUpdate(CarPhotoType.ExteriorBackLeftOptional) && _exBackLeftMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.ExteriorBackLeftOptional;
                addCarPhotoParams.Photo = _exBackLeftMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }


            if (CheckShouldUpdate(CarPhotoType.Dashboard) && _inDashboradMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.Dashboard;
                addCarPhotoParams.Photo = _inDashboradMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }


            if (CheckShouldUpdate(CarPhotoType.InteriorDriver) && _inDriverSeatMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.InteriorDriver;
                addCarPhotoParams.Photo = _inDriverSeatMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }
           

            if (CheckShouldUpdate(CarPhotoType.InteriorRear) && _inBackSeatMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.InteriorRear;
                addCarPhotoParams.Photo = _inBackSeatMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            // The free interior photo is sent under CarPhotoType.Optional.
            if (CheckShouldUpdate(CarPhotoType.Optional) && _optionalMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.Optional;
                addCarPhotoParams.Photo = _optionalMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            #endregion

            #region Availability 

            if (CheckShouldUpdate(CarPhotoType.InstrumentPanel) && _panelMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.InstrumentPanel;
                addCarPhotoParams.Photo = _panelMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            if (CheckShouldUpdate(CarPhotoType.Boot) && _bootMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.Boot;
                addCarPhotoParams.Photo = _bootMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }


            // The cover is added last. List order has no bearing on completion order, since all
            // the tasks run concurrently.
            if (CheckShouldUpdate(CarPhotoType.CoverPhoto) && _coverPhotoMedia != null)
            {
                var addCarPhotoParams = new AddCarPhotoDTO();
                addCarPhotoParams.CarId = CarId;
                addCarPhotoParams.CarPhotoType = CarPhotoType.CoverPhoto;
                addCarPhotoParams.Photo = _coverPhotoMedia.GetStreamWithImageRotatedForExternalStorage();
                var addPhotoTask = _carOwnerService.AddCarPhoto(addCarPhotoParams);
                tasksList.Add(addPhotoTask);
            }

            #endregion
            // Waits for every upload. If any of them faults, WhenAll rethrows and the lines after
            // it do not run.
            await Task.WhenAll(tasksList);
            // Hidden before the review status call or any navigation.
            await PopupUtils.HideLoadingPopupAsync();
            // An edited car returns to the page it came from; a new car moves on to the OTP page.
            if (IsUpdateMode)
            {
                // Zero tasks means no photo was picked on this page. Example: an edited car whose
                // ten required photos all came from stored URLs, with nothing retaken, gives a
                // count of 0, so the review status is set to Pending. Retaking just the boot photo
                // gives a count of 1 and skips this call.
                if(tasksList.Count == 0)
                {
                    // Uses CarVm.Id. CarVm is non-null here because Init sets update mode only
                    // together with it.
                    var reviewStatusParams = new UpdateCarReviewStatusDTO();
                    reviewStatusParams.CarId = CarVm.Id;
                    reviewStatusParams.ReviewStatus = CarReviewStatus.Pending;
                    var resultReview = await _carOwnerService.UpdateCarReviewStatus(reviewStatusParams);

                    // A false result keeps the user on this page and re-enables presses; the
                    // loading popup is already hidden.
                    if (!resultReview)
                    {
                        IsPressEnabled = true;
                        return;
                    }
                }
                // CarDetailsCheckListPage is taken out of the stack before the pop.
                RemoveCheckListPage();
                // Returns to the previous page model in the stack.
                await CoreMethods.PopPageModel();

            }
            else
            {
                // CarId is handed to the OTP page model as its init data.
                await CoreMethods.PushPageModel<OwnerOTPPageModel>(CarId);
            }

            // Reached after either navigation. The early return on a failed status update restores
            // the flag itself.
            IsPressEnabled = true;
        }

        /// <summary>
        /// Removes OwnerUploadDocument1Page and CarDetailsCheckListPage from the navigation
        /// history. It works on two navigation objects: that of the first page in the current
        /// stack, and the current page's own.
        /// </summary>
        private void RemovePageBefore()
        {
            // If CurrentPage.Navigation is null, stack is null, and so is the navigation derived
            // from its first page, so both blocks are skipped.
            var stack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            // Navigation of the first page in the current stack; null when the stack is empty.
            var navigationoldone = stack?.FirstOrDefault()?.Navigation;
            if (navigationoldone != null)
            {
                // Each removal is guarded by Any and takes the first match, so at most one page of
                // each type is removed per block.
                if (navigationoldone.NavigationStack.Any(x => x is OwnerUploadDocument1Page))
                {
                    navigationoldone.RemovePage(navigationoldone.NavigationStack.FirstOrDefault(x => x is OwnerUploadDocument1Page));
                }
                if (navigationoldone.NavigationStack.Any(x => x is CarDetailsCheckListPage))
                {
                    navigationoldone.RemovePage(navigationoldone.NavigationStack.FirstOrDefault(x => x is CarDetailsCheckListPage));
                }

            }
            // The same two removals, applied to the current page's navigation stack.
            if (stack != null)
            {
                if (stack.Any(x => x is OwnerUploadDocument1Page))
                {
                    navigation.RemovePage(stack.FirstOrDefault(x => x is OwnerUploadDocument1Page));
                }
                if (stack.Any(x => x is CarDetailsCheckListPage))
                {
                    navigation.RemovePage(stack.FirstOrDefault(x => x is CarDetailsCheckListPage));
                }


            }
        }

        /// <summary>
        /// Walks the same two navigation stacks as RemovePageBefore, but removes only
        /// CarDetailsCheckListPage. NextPageAsync calls it in update mode just before popping.
        /// </summary>
        private void RemoveCheckListPage()
        {
            var stack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            // Null when the current stack is empty or has no navigation; the first block is then
            // skipped.
            var navigationoldone = stack?.FirstOrDefault()?.Navigation;
            if (navigationoldone != null)
            {
                if (navigationoldone.NavigationStack.Any(x => x is CarDetailsCheckListPage))
                {
                    navigationoldone.RemovePage(navigationoldone.NavigationStack.FirstOrDefault(x => x is CarDetailsCheckListPage));
                }

            }
            if (stack != null)
            {
                if (stack.Any(x => x is CarDetailsCheckListPage))
                {
                    navigation.RemovePage(stack.FirstOrDefault(x => x is CarDetailsCheckListPage));
                }


            }
        }
    }
}
