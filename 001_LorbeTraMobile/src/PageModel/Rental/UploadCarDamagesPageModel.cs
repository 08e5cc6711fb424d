/*
 * Backs a page where the host photographs car damage before ending a rental session. Damage
 * entries live in CarDamages; there is one empty entry at the start, and each photo fills an entry
 * and adds a new empty one. EndSessionAsync drops the empty entries, gets a photo moment id,
 * uploads the remaining photos in parallel, and then checks the rental status. If the status
 * allows it, the rental is marked Completed. SkipAsync follows the same path without uploading.
 * All commands share the IsPressEnabled flag so that a double tap cannot start a second run while
 * one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.ViewModel.Rental;
using Xamarin.Forms;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.Page.OwnerDelivery;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;

using LorbeTra.Mobile.Page.Rental;

namespace LorbeTra.Mobile.PageModel.Rental
{
    /// <summary>
    /// Expects a TripViewModel through Init, because every service request below reads
    /// Rental.CarRentalRequestId or Rental.QRCode.
    /// </summary>
    public class UploadCarDamagesPageModel : BasePageModel
    {
        private readonly IRenterService _renterService;
        private readonly IPickupReturnService _pickupReturnService;
        private ICommand _uploadImageCommand;
        private ICommand _clearImageCommand;
        private ICommand _endSessionCommand;
        private ICommand _skipCommand;
        /// <summary>
        /// Set to true when a photo is taken, and back to false only when clearing empties the
        /// list.
        /// </summary>
        private bool _isUploadedPhoto = false;
        private ObservableCollection<CarDamageViewModel> _carDamages = new ObservableCollection<CarDamageViewModel>();
        private TripViewModel _rental;
        public ICommand UploadImageCommand
        {
            get => _uploadImageCommand;
            set
            {
                if (Equals(_uploadImageCommand, value))
                    return;
                _uploadImageCommand = value;
                RaisePropertyChanged(nameof(UploadImageCommand));
            }
        }
        public ICommand ClearImageCommand
        {
            get => _clearImageCommand;
            set
            {
                if (Equals(_clearImageCommand, value))
                    return;

                _clearImageCommand = value;
                RaisePropertyChanged(nameof(ClearImageCommand));
            }
        }

        public ICommand EndSessionCommand
        {
            get => _endSessionCommand;
            set
            {
                if (Equals(_endSessionCommand, value))
                    return;

                _endSessionCommand = value;
                RaisePropertyChanged(nameof(EndSessionCommand));
            }
        }
        public ICommand SkipCommand
        {
            get => _skipCommand;
            set
            {
                if (Equals(_skipCommand, value))
                    return;

                _skipCommand = value;
                RaisePropertyChanged(nameof(SkipCommand));
            }
        }
        public bool IsUploadedPhoto
        {
            get => _isUploadedPhoto;
            set
            {
                if (_isUploadedPhoto == value)
                    return;

                _isUploadedPhoto = value;
                RaisePropertyChanged(nameof(IsUploadedPhoto));
            }
        }
		public ObservableCollection<CarDamageViewModel> CarDamages
		{
			get => _carDamages;
			set
			{
				if (Equals(CarDamages, value))
					return;

                _carDamages = value;
                RaisePropertyChanged(nameof(CarDamages));
			}
		}

		public TripViewModel Rental
		{
			get => _rental;
			set
			{
				if (Equals(_rental, value))
					return;
				_rental = value;
                RaisePropertyChanged(nameof(Rental));
			}
		}

		/// <summary>
		/// Each command casts its binding parameter to CarDamageViewModel, so UploadImage and
		/// ClearImage must be bound with the damage entry as the command parameter.
		/// </summary>
		public UploadCarDamagesPageModel(IRenterService renterService, IPickupReturnService pickupReturnService)
		{
            _pickupReturnService = pickupReturnService;
            _renterService = renterService;
			UploadImageCommand = new Command(async (damage) => await UploadImageAsync((CarDamageViewModel)damage));
			ClearImageCommand = new Command(async (damage) => await ClearImageAsync((CarDamageViewModel)damage));
			EndSessionCommand = new Command(async () => await EndSessionAsync());
            SkipCommand = new Command(async () => await SkipAsync());
		}



		public override void Init(object initData)
		{
			base.Init(initData);
			// Any other kind of initData leaves Rental unchanged.
			if (initData is TripViewModel rental)
			{
				Rental = rental;
			}
		}

		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);
			// Runs only on the first appearance. Returning to the page does not remove pages again
			// or add a second empty slot.
			if (IsFirstLoad)
            {
				RemovePageBefore();
				InitiateImageLayout();
				IsFirstLoad = false;
			}
		}
		async Task EndSessionAsync()
		{
            // Ignores the tap while another command runs. Every exit path below sets the flag back
            // to true.
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            try
            {
                // Nothing happens when the list is empty, for example after the last slot has been
                // cleared.
                if (CarDamages.Count > 0)
                {

                    if (!await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.SureToSubmit, AppResources.EndSessionDesc, AppResources.Confirm, AppResources.Cancel))
                    {
                        // The early return skips the reset at the end of the method, so the flag
                        // is restored here.
                        IsPressEnabled = true;
                        return;
                    }
                    // Keeps only entries that have a photo. UploadedMedia and DamagesMedia are set
                    // together in UploadImageAsync, so each remaining entry has a MediaFile to
                    // stream. The trailing empty slot is removed here.
                    CarDamages = new ObservableCollection<CarDamageViewModel>(CarDamages.Where(x => x.UploadedMedia != null));
                    await PopupUtils.ShowLoadingPopupAsync("Loading...");
                    await UploadCarDamagesImagesAsync();
                    var getRentalStatusDTO = new GetRentalStatusDTO
                    {
                        CarRentalRequestId = Rental.CarRentalRequestId
                    };
                    var nextStatus = await _pickupReturnService.GetCurrentRentalStatus(getRentalStatusDTO);
                    // Both drop-off-photo statuses lead to the same completion call. Any other
                    // status leaves the rental as it is and still goes on to the end-session page.
                    if (nextStatus == RentalStatus.GuestUploadedDropOffPhoto)
                    {
                        await RentalSessionCompletedAsync();
                    }
                    if (nextStatus == RentalStatus.DasherReturnUploadedDropOffPhoto)
                    {
                        await RentalSessionCompletedAsync();
                    }
                    // The popup is hidden before navigation. The catch block hides it as well, so
                    // a failure during upload or the status request does not leave it showing.
                    await PopupUtils.HideLoadingPopupAsync();
                    MessagingCenter.Send(this, "refreshRentals");
                    // Rental is passed on as the end-session page's init data. Removing this page
                    // afterwards means Back from that page skips the damage upload.
                    await CoreMethods.PushPageModel<EndSessionPageModel>(Rental);
                    RemoveCurrentPage();
                }
            }
            catch (Exception ex)
            {
                await PopupUtils.HideLoadingPopupAsync();
                await CoreMethods.DisplayAlert("Error", ex.Message, "OK");
            }
            IsPressEnabled = true;
        }
        async Task SkipAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            try
            {


                // Asks for confirmation and shows its own texts. No photo upload follows.
                if (!await PopupUtils.ShowQuestionPopupAsync(PopupType.Question, AppResources.SureToSkip, AppResources.EnsureCarDamagesPhoto, AppResources.Confirm, AppResources.Cancel))
                {
                    IsPressEnabled = true;
                    return;
                }
                await PopupUtils.ShowLoadingPopupAsync("Loading...");
                // The moment id is requested, but its value is not used here.
                await RequestDamagedMomentId();
                var getRentalStatusDTO = new GetRentalStatusDTO
                {
                    CarRentalRequestId = Rental.CarRentalRequestId
                };
                var nextStatus = await _pickupReturnService.GetCurrentRentalStatus(getRentalStatusDTO);
                if (nextStatus == RentalStatus.GuestUploadedDropOffPhoto)
                {
                    await RentalSessionCompletedAsync();
                }
                if (nextStatus == RentalStatus.DasherReturnUploadedDropOffPhoto)
                {
                    await RentalSessionCompletedAsync();
                }
                await PopupUtils.HideLoadingPopupAsync();
                MessagingCenter.Send(this, "refreshRentals");
                await CoreMethods.PushPageModel<EndSessionPageModel>(Rental);
                RemoveCurrentPage();
            }
            catch (Exception ex)
            {
                await PopupUtils.HideLoadingPopupAsync();
                await CoreMethods.DisplayAlert("Error", ex.Message, "OK");
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Starts one upload per entry without awaiting each one, then awaits them all together. If
        /// any upload fails, Task.WhenAll throws, and the caller's catch shows the message.
        /// </summary>
        private async Task UploadCarDamagesImagesAsync()
        {
            var task = new List<Task>();
            var momentId = await RequestDamagedMomentId();
            // A moment id of 0 is treated as no moment, so no photos are sent.
            if (momentId == 0)
                return;
            foreach (var damage in CarDamages)
            {
                var request = new RenterDropoffDTO()
                {
                    CarRentalPhotoMomentId = momentId,
                    Photo = damage.DamagesMedia.GetStreamWithImageRotatedForExternalStorage(),
                    CarPhotoType = CarPhotoType.Damaged
                };
                var result = _renterService.RenterDropOffAndUploadImages(request);
                task.Add(result);
            }
            await Task.WhenAll(task);
        }

        /// <summary>
        /// Returns the id the renter service gives for this rental and the OwnerPickup photo
        /// moment. All damage photos in one submission share this id.
        /// </summary>
        private async Task<int> RequestDamagedMomentId()
        {
            var requestDamagedMomentIdDTO = new RequestDamagedMomentIdDTO()
            {
                CarRentalRequestId = Rental.CarRentalRequestId,
                RentalPhotoMoment = RentalPhotoMoment.OwnerPickup
            };
            var requestDamagedMomentResult = await _renterService.RequestDamagedMomentId(requestDamagedMomentIdDTO);
            return requestDamagedMomentResult;
        }
        async Task RentalSessionEndAsync()
        {
            var request = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.RentalSessionEnd,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = Rental.CarRentalRequestId
            };
            var response = await _pickupReturnService.UpdateCarRentalStatus(request);
            if (response)
            {
                Rental.RentalStatus = RentalStatus.RentalSessionEnd;
            }
        }
        /// <summary>
        /// Reports Completed with the host role and the rental's QR code. The local
        /// Rental.RentalStatus changes only when the service returns true, so on failure the bound
        /// status stays as it was.
        /// </summary>
        async Task RentalSessionCompletedAsync()
        {
            var request = new UpdateRentalDTO
            {
                RentalStatus = RentalStatus.Completed,
                QRCode = Rental.QRCode,
                RentalRole = RentalRole.Host,
                CarRentalRequestId = Rental.CarRentalRequestId
            };
            var response = await _pickupReturnService.UpdateCarRentalStatus(request);
            if (response)
            {
                Rental.RentalStatus = RentalStatus.Completed;
            }
        }
        /// <summary>
        /// Adds the empty slot that the first photo will fill. UploadImageAsync appends the next
        /// one.
        /// </summary>
        private void InitiateImageLayout()
		{
            CarDamages.Add(new CarDamageViewModel { UploadedMedia = null, DamagesMedia = null });
        }

		/// <summary>
		/// Clears the entry's media before removing it from the list. If this empties the list,
		/// IsUploadedPhoto goes back to false. The method contains no await.
		/// </summary>
		private async Task ClearImageAsync(CarDamageViewModel damage)
		{
			if (!IsPressEnabled)
				return;
			IsPressEnabled = false;
			damage.DamagesMedia = null;
            damage.UploadedMedia = null;
            CarDamages.Remove(damage);
            if (CarDamages.Count == 0)
				IsUploadedPhoto = false;
            IsPressEnabled = true;
        }

		

		private async Task UploadImageAsync(CarDamageViewModel damage)
		{
            // The permission check comes before the press guard. A denied permission returns
            // without changing IsPressEnabled.
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
                return;
            if (!IsPressEnabled)
				return;
			IsPressEnabled = false;
			Plugin.Media.Abstractions.MediaFile file = null;
            file = await Utils.TakePhotoAsync();
			// A null file, for example when the user cancels the camera, leaves the entry and the
			// list unchanged.
			if (file != null)
			{
				IsUploadedPhoto = true;
				damage.DamagesMedia = file;
				// The stream factory reads damage.DamagesMedia each time the image asks for a
				// stream. Clearing that field later affects any new request for the image.
				damage.UploadedMedia = ImageSource.FromStream(() => { return damage.DamagesMedia.GetStreamWithImageRotatedForExternalStorage() ; });
                // Appends a new empty slot so that another damage photo can be added. The filled
                // entry stays where it was.
                CarDamages.Add(new CarDamageViewModel { UploadedMedia = null, DamagesMedia = null });
            }
            IsPressEnabled = true;
        }

		/// <summary>
		/// Removes OwnerPickupDetailsPage, so Back from this page does not return to it. The method
		/// looks in two places: the navigation of the first page on the stack, and the current
		/// page's own navigation. Each lookup removes only the first matching page.
		/// </summary>
		private void RemovePageBefore()
		{
			var stacknaviagtion = CurrentPage.Navigation?.NavigationStack;
			var stackbefore = CurrentPage.Navigation;
			var navigationpage = stacknaviagtion?.FirstOrDefault()?.Navigation;
            // The null checks cover a page that has no navigation or an empty stack. In those
            // cases nothing is removed.
            if (navigationpage != null)
            {
                if (navigationpage.NavigationStack.Any(x => x is OwnerPickupDetailsPage))
                {
                    navigationpage.RemovePage(navigationpage.NavigationStack.FirstOrDefault(x => x is OwnerPickupDetailsPage));
                }
            }

            if (stacknaviagtion != null)
            {
                if (stacknaviagtion.Any(x => x is OwnerPickupDetailsPage))
                {
                    stackbefore.RemovePage(stacknaviagtion.FirstOrDefault(x => x is OwnerPickupDetailsPage));
                }
            }
		}

        /// <summary>
        /// Sends the refreshRentals message, then removes the first UploadCarDamagesPage from both
        /// navigation views, the same way RemovePageBefore does. It is called after the end-session
        /// page has been pushed, so this page is no longer on top.
        /// </summary>
        private void RemoveCurrentPage()
        {
            MessagingCenter.Send(this, "refreshRentals");
            var stacknavigation = CurrentPage.Navigation?.NavigationStack;
            var stackbefore = CurrentPage.Navigation;
            var navigationpage = stacknavigation?.FirstOrDefault()?.Navigation;
            if (navigationpage != null)
            {
                if (navigationpage.NavigationStack.Any(x => x is UploadCarDamagesPage))
                {
                    navigationpage.RemovePage(navigationpage.NavigationStack.FirstOrDefault(x => x is UploadCarDamagesPage));
                }
            }

            if (stacknavigation != null)
            {
                if (stacknavigation.Any(x => x is UploadCarDamagesPage))
                {
                    stackbefore.RemovePage(stacknavigation.FirstOrDefault(x => x is UploadCarDamagesPage));
                }
            }
        }
    }
}
