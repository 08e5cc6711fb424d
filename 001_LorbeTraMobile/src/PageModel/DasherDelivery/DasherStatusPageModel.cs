/*
 * Shows the progress of a delivery dasher for one rental and offers actions around it. Init stores
 * the passed TripViewModel as Rental. On the page's first appearance, ViewIsAppearing runs
 * GetDasherStatusCommand once; it asks IPickupReturnService for the rental's current status and
 * maps that status to a title, description, image key and visibility flags that the view binds to.
 * The other commands open image popups, dial the dasher, toggle the extended description with an
 * arrow animation, or push the drop-off QR code page. Several handlers share the base class flag
 * IsPressEnabled to ignore taps while an earlier one is still running.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.DasherDelivery;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.PageModel.Rental;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.DasherDelivery
{
    public class DasherStatusPageModel : BasePageModel
    {
        /// <summary>
        /// Used only by GetDasherStatusAsync, to look up the current status of the rental
        /// identified by Rental.CarRentalRequestId.
        /// </summary>
        readonly IPickupReturnService _pickupReturnService;

		// Command
		public ICommand GetDasherStatusCommand
        {
            get => _getDasherStatusCommand;
            set
            {
                // Assigning the instance already held returns early, so PropertyChanged fires only
                // for a real change; every command setter in this class follows the same pattern,
                // and each is assigned once in the constructor.
                if (Equals(_getDasherStatusCommand, value))
                {
                    return;
                }

                _getDasherStatusCommand = value;
                RaisePropertyChanged("GetDasherStatusCommand");
            }
        }
        public ICommand CallCommand
        {
            get => _callCommand;
            set
            {
                if (Equals(_callCommand, value))
                {
                    return;
                }

                _callCommand = value;
                RaisePropertyChanged("CallCommand");
            }
        }
        public ICommand ViewDeliveryDetailsCommand
        {
            get => _viewDeliveryDetailsCommand;
            set
            {
                if (Equals(_viewDeliveryDetailsCommand, value))
                {
                    return;
                }

                _viewDeliveryDetailsCommand = value;
                RaisePropertyChanged("ViewDeliveryDetailsCommand");
            }
        }
        public ICommand HideShowMoreDetailsCommand
        {
            get => _hideShowMoreDetailsCommand;
            set
            {
                if (Equals(_hideShowMoreDetailsCommand, value))
                {
                    return;
                }

                _hideShowMoreDetailsCommand = value;
                RaisePropertyChanged("HideShowMoreDetailsCommand");
            }
        }
        public ICommand GoQRCodePageCommand
        {
            get => _goQRCodePageCommand;
            set
            {
                if (Equals(_goQRCodePageCommand, value))
                {
                    return;
                }

                _goQRCodePageCommand = value;
                RaisePropertyChanged("GoQRCodePageCommand");
            }
        }
        public ICommand PopImageLayoutCommand
        {
            get => _popImageLayoutCommand;
            set
            {
                if (Equals(_popImageLayoutCommand, value))
                {
                    return;
                }

                _popImageLayoutCommand = value;
                RaisePropertyChanged("PopImageLayoutCommand");
            }
        }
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
                RaisePropertyChanged("ContactHelpCenterCommand");
            }
        }
        public ICommand PopImageCommand
        {
            get => _popImageCommand;
            set
            {
                if (Equals(_popImageCommand, value))
                {
                    return;
                }

                _popImageCommand = value;
                RaisePropertyChanged("PopImageCommand");
            }
        }
        public ICommand PopCustomerPhotoCommand
        {
            get => _popCustomerPhotoCommand;
            set
            {
                if (Equals(_popCustomerPhotoCommand, value))
                {
                    return;
                }

                _popCustomerPhotoCommand = value;
                RaisePropertyChanged("PopCustomerPhotoCommand");
            }
        }
        public ICommand PopDasherPhotoCommand
        {
            get => _popDasherPhotoCommand;
            set
            {
                if (Equals(_popDasherPhotoCommand, value))
                {
                    return;
                }

                _popDasherPhotoCommand = value;
                RaisePropertyChanged("PopDasherPhotoCommand");
            }
        }

		public string DasherStatusTitle
        {
            get => _dasherStatusTitle;
            set
            {
                // Ordinal comparison means only an exact character difference raises a change
                // notification; setting the same text again leaves the bound label untouched.
                if (string.Equals(_dasherStatusTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dasherStatusTitle = value;
                RaisePropertyChanged("DasherStatusTitle");
            }
        }
        public string DasherStatusDesc
        {
            get => _dasherStatusDesc;
            set
            {
                if (string.Equals(_dasherStatusDesc, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dasherStatusDesc = value;
                RaisePropertyChanged("DasherStatusDesc");
            }
        }
        public string DasherStatusImage
        {
            get => _dasherStatusImage;
            set
            {
                if (string.Equals(_dasherStatusImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dasherStatusImage = value;
                RaisePropertyChanged("DasherStatusImage");
            }
        }
        /// <summary>
        /// Rental supplies the request id for the status lookup, the dasher phone number, the photo
        /// URLs, and the init data for the QR code page, so Init should set it before the page
        /// appears.
        /// </summary>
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
                RaisePropertyChanged("Rental");
            }
        }
        public bool IsShowingFullDesc
        {
            get => _isShowingFullDesc;
            set
            {
                // Boolean setters only notify on an actual flip; writing true over true, as
                // several status branches do, produces no event.
                if (_isShowingFullDesc == value)
                {
                    return;
                }

                _isShowingFullDesc = value;
                RaisePropertyChanged("IsShowingFullDesc");
            }
        }
        public bool IsDasherFound
        {
            get => _isDasherFound;
            set
            {
                if (_isDasherFound == value)
                {
                    return;
                }

                _isDasherFound = value;
                RaisePropertyChanged("IsDasherFound");
            }
        }
        public bool IsArrivedButtonShow
        {
            get => _isArrivedButtonShow;
            set
            {
                if (_isArrivedButtonShow == value)
                {
                    return;
                }

                _isArrivedButtonShow = value;
                RaisePropertyChanged("IsArrivedButtonShow");
            }
        }
        public bool IsAnimationShow
        {
            get => _isAnimationShow;
            set
            {
                if (_isAnimationShow == value)
                {
                    return;
                }

                _isAnimationShow = value;
                RaisePropertyChanged("IsAnimationShow");
            }
        }
        public bool IsImageUploaded
        {
            get => _isImageUploaded;
            set
            {
                if (_isImageUploaded == value)
                {
                    return;
                }

                _isImageUploaded = value;
                RaisePropertyChanged("IsImageUploaded");
            }
        }
        public List<CarImageViewModel> ExImageUrlList
        {
            get => _exImageUrlList;
            set
            {
                // The check goes through the getter, which returns the same field, so this is a
                // reference comparison: assigning the list instance already held raises no
                // notification, and items added to that list in place are not announced by this
                // property.
                if (Equals(ExImageUrlList, value))
                {
                    return;
                }

                _exImageUrlList = value;
                RaisePropertyChanged("ExImageUrlList");
            }
        }
        public List<CarImageViewModel> InImageUrlList
        {
            get => _inImageUrlList;
            set
            {
                if (Equals(InImageUrlList, value))
                {
                    return;
                }

                _inImageUrlList = value;
                RaisePropertyChanged("InImageUrlList");
            }
        }
        public List<CarImageViewModel> MeterImageUrlList
        {
            get => _meterImageUrlList;
            set
            {
                if (Equals(MeterImageUrlList, value))
                {
                    return;
                }

                _meterImageUrlList = value;
                RaisePropertyChanged("MeterImageUrlList");
            }
        }

        // Field
        TripViewModel _rental = new TripViewModel();
        /// <summary>
        /// The lists and Rental start as empty objects rather than null, so bindings and commands
        /// that read them before Init have something to work with.
        /// </summary>
        List<CarImageViewModel> _exImageUrlList = new List<CarImageViewModel>();
        List<CarImageViewModel> _inImageUrlList = new List<CarImageViewModel>();
        List<CarImageViewModel> _meterImageUrlList = new List<CarImageViewModel>();
        ICommand _getDasherStatusCommand;
        ICommand _callCommand;
        ICommand _viewDeliveryDetailsCommand;
        ICommand _hideShowMoreDetailsCommand;
        ICommand _goQRCodePageCommand;
        ICommand _popImageLayoutCommand;
        ICommand _contactHelpCenterCommand;
        ICommand _popImageCommand;
        ICommand _popCustomerPhotoCommand;
        ICommand _popDasherPhotoCommand;
        string _dasherStatusTitle;
        string _dasherStatusDesc;
        string _dasherStatusImage;
        bool _isShowingFullDesc;
        bool _isDasherFound;
        bool _isArrivedButtonShow;
        bool _isAnimationShow;
        bool _isImageUploaded;

        public DasherStatusPageModel(IPickupReturnService pickupReturnService)
        {
            _pickupReturnService = pickupReturnService;
            // Each Command wraps an async method in an async lambda; Command invokes it without
            // awaiting, so Execute returns to the caller as soon as the method reaches its first
            // incomplete await.
            GetDasherStatusCommand = new Command(async () => await GetDasherStatusAsync());
            CallCommand = new Command(async () => await CallAsync());
            ViewDeliveryDetailsCommand = new Command(async () => await ViewDeliveryDetailsAsync());
            HideShowMoreDetailsCommand = new Command(async () => await HideShowMoreDetailsAsync());
            GoQRCodePageCommand = new Command(async () => await GoQRCodePageAsync());
            // The command parameter is cast directly to CarImageViewModel, so binding any other
            // parameter type makes execution throw InvalidCastException.
            PopImageLayoutCommand = new Command<object>(async image => await PopImageLayoutAsync((CarImageViewModel) image));
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            // ToString is applied to whatever the view passes, so the parameter can be a string or
            // any object whose ToString yields the image URL; a null parameter throws
            // NullReferenceException here.
            PopImageCommand = new Command<object>(async CarImageUrl => await PopImageAsync(CarImageUrl.ToString()));
            // The bound parameter is not used by this command or the next one; the URLs are read
            // from Rental at execution time, so they reflect whatever Rental holds when the tap
            // happens.
            PopCustomerPhotoCommand = new Command<object>(async CustomerPhotoUrl => await PopCustomerPhotoAsync(Rental.CustomerPhotoUrl.ToString()));
            PopDasherPhotoCommand = new Command<object>(async DasherPhotoUrl => await PopDasherPhotoAsync(Rental.DasherPhotoUrl.ToString()));
        }

        public override async void Init(object initData)
        {
            base.Init(initData);
            // Rental is replaced only when initData is a TripViewModel; null or any other type
            // keeps the empty default, and the later status lookup then uses that default's
            // request id.
            if (initData != null)
            {
                if (initData is TripViewModel viewModel)
                {
                    Rental = viewModel;

                    InitiateImageList(viewModel.ImageUrlList);
                }
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // IsFirstLoad limits the status fetch to the first appearance of this page instance,
            // so returning from the QR page or an image page does not fetch again. It is cleared
            // as soon as Execute returns, which can be before the fetch has finished.
            if (IsFirstLoad)
            {
                GetDasherStatusCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        void InitiateImageList(List<CarImageViewModel> list)
        {

        }

        async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        /// <summary>
        /// Opens the image as an overlay through the Rg popup service; clearing IsPressEnabled
        /// while the push is awaited keeps a quick second tap from stacking a second popup.
        /// </summary>
        async Task PopImageLayoutAsync(CarImageViewModel image)
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            // Only the ImageUrl of the tapped item is passed on; the popup page receives a plain
            // URL string.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ImagePopupPage(image.ImageUrl));
            IsPressEnabled = true;
        }

        /// <summary>
        /// This method and the next two push ImagePopupPage onto the page's own navigation stack as
        /// a full page, unlike PopImageLayoutAsync, and none of them checks IsPressEnabled, so
        /// repeated taps can push several pages.
        /// </summary>
        async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        async Task PopCustomerPhotoAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        async Task PopDasherPhotoAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Toggles the extended description with the arrow animation finishing first: with
        /// IsShowingFullDesc false the arrow turns to -180 degrees over 250 ms and the flag becomes
        /// true; the next tap turns it back to 0 and sets it false.
        /// </summary>
        async Task HideShowMoreDetailsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // CurrentPage must be a DasherStatusPage exposing _downArrow; with any other page type
            // the as-cast yields null and the RotateTo call throws.
            var p = (CurrentPage as DasherStatusPage);
            if (IsShowingFullDesc)
            {
                await p._downArrow.RotateTo(0, 250);
            }
            else
            {
                await p._downArrow.RotateTo(-180, 250);

            }
            // The flag flips only after the rotation completes, so the bound panel changes once
            // the arrow has reached its new angle.
            IsShowingFullDesc = !IsShowingFullDesc;

            IsPressEnabled = true;
        }

        /// <summary>
        /// Sends the rental's request id to the service and maps the returned RentalStatus to
        /// display values. Each branch sets only some properties, and a status matching no branch
        /// leaves them all as they were. Flags are only ever set to true here, never reset. For
        /// example, DasherDepartedToHost sets the title, the description from CalculateDeliverETA,
        /// the image key "ic_runner_collect_car", and turns on both IsDasherFound and
        /// IsArrivedButtonShow.
        /// </summary>
        async Task GetDasherStatusAsync()
        {
            GetRentalStatusDTO dto = new GetRentalStatusDTO();
            dto.CarRentalRequestId = Rental.CarRentalRequestId;
            var rentalStatus = await _pickupReturnService.GetCurrentRentalStatus(dto);

            // Every branch tests the value just returned by the service, not the status stored on
            // Rental.
            if (rentalStatus == RentalStatus.New)
            {
                DasherStatusTitle = AppResources.FindingRunner;
                DasherStatusDesc = AppResources.WillNotifyOnceFoundRunner;
                // Image values are resource names handed to the view, not file paths or URLs.
                DasherStatusImage = "ic_find_runner";
                // IsAnimationShow is turned on only in this branch; every later status leaves it
                // at its earlier value.
                IsAnimationShow = true;
            }
            else if (rentalStatus == RentalStatus.DasherFound)
            {
                // This branch sets no description, so DasherStatusDesc keeps its earlier value,
                // which is null on a page's first fetch.
                DasherStatusTitle = AppResources.RunnerFound;
                DasherStatusImage = "ic_runner_found";
                IsDasherFound = true;
            }

            else if (rentalStatus == RentalStatus.DasherDepartedToHost)
            {
                DasherStatusTitle = AppResources.RunnerIsComing;
                DasherStatusDesc = await CalculateDeliverETA();
                DasherStatusImage = "ic_runner_collect_car";

                IsDasherFound = true;
                IsArrivedButtonShow = true;
            }
            else if (rentalStatus == RentalStatus.DasherDepartedToGuest)
            {            
                DasherStatusTitle = AppResources.RunnerGoingPickupCar;
                DasherStatusDesc = await CalculateDeliverETA();
                DasherStatusImage = "ic_runner_collect_car";

                IsDasherFound = true;
                IsArrivedButtonShow = true;
            }
            else if (rentalStatus == RentalStatus.DasherStartDelivering)
            {
                DasherStatusTitle = AppResources.RunnerDeliveringCar;
                DasherStatusImage = "ic_delivering_car";

                IsDasherFound = true;
            }
            else if (rentalStatus == RentalStatus.GuestDropOffQRScanned || rentalStatus == RentalStatus.GuestUploadedDropOffPhoto)
            {
                DasherStatusTitle = AppResources.RunnerCollectedCar;
                DasherStatusDesc = await CalculateReturnETA();
                DasherStatusImage = "ic_runner_collect_car";

                IsDasherFound = true;
                IsArrivedButtonShow = true;
            }
            else if (rentalStatus == RentalStatus.NoDasher)
            {
                // With no dasher, IsDasherFound, IsArrivedButtonShow and IsAnimationShow are all
                // left untouched, so none of them is switched on.
                DasherStatusTitle = AppResources.ThereIsCurrentlyNoRunner;
                DasherStatusImage = "ic_find_runner";
            }
            else if (rentalStatus == RentalStatus.HostUploadedDropOffPhoto)
            {
                // Uses the same title and image as DasherStartDelivering, so the view cannot tell
                // these two statuses apart.
                DasherStatusTitle = AppResources.RunnerDeliveringCar;
                DasherStatusImage = "ic_delivering_car";

                IsDasherFound = true;
            }
        }

        async Task GoQRCodePageAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;
            // Passes Rental as init data to DropOffQrCodePageModel; IsPressEnabled stays false
            // until that push completes, blocking repeated taps in the meantime.
            await CoreMethods.PushPageModel<DropOffQrCodePageModel>(Rental);
            IsPressEnabled = true;
        }

        async Task CallAsync()
        {
            try
            {
                // The dial URI differs by platform: with a stored number of 12345, iOS opens
                // "tel:12345" while every other platform opens "tel:+12345", adding a plus sign in
                // front of the digits.
                if (Device.RuntimePlatform == "iOS")
                {
                    await Launcher.OpenAsync("tel:" + Rental.DasherPhoneNumber);
                }
                else
                {
                    await Launcher.OpenAsync("tel:+" + Rental.DasherPhoneNumber);
                }
            }
            catch (Exception)
            {                            
            }
        }

        async Task ViewDeliveryDetailsAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            IsPressEnabled = true;
        }

        async Task<string> CalculateDeliverETA()
        {
            return string.Empty;
        }

        async Task<string> CalculateReturnETA()
        {
            return string.Empty;
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            // Only forwards to the base class; no state of this page model is reset when the view
            // goes away.
            base.ViewIsDisappearing(sender, e);
        }
    }
}
