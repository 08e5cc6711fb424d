/*
 * Collects a text description and up to five camera photos for a complaint against a car rental
 * request, then submits them through IRenterService. Init stores the request id from a
 * TripViewModel. The first appearance removes any EndSessionPage from navigation and seeds Photos
 * with one empty slot. Each photo taken fills the tapped slot and, while fewer than five slots
 * exist, appends a new empty one. SubmitAsync creates the complaint first, uploads every filled
 * slot under the returned id, then pops the page, while IsPressEnabled blocks overlapping taps
 * across all three commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class HostComplaintPageModel : BasePageModel
    {
        /// <summary>
        /// Bound list of photo slots; a slot whose MyMediaFile is null acts as an add target and is
        /// skipped on submit.
        /// </summary>
        public ObservableCollection<ComplaintPhotoViewModel> Photos
        {
            get
            {
                return _photos;
            }

            set
            {
                if (Equals(Photos, value)) return;
                _photos = value;
                RaisePropertyChanged(nameof(Photos));
            }
        }

        public ICommand UploadImageCommand
        {
            get
            {
                return _uploadImageCommand;
            }

            set
            {
                if (Equals(_uploadImageCommand, value)) return;
                _uploadImageCommand = value;
                RaisePropertyChanged(nameof(UploadImageCommand));
            }
        }

        public ICommand ClearImageCommand
        {
            get => _clearImageCommand;

            set
            {
                if (Equals(_clearImageCommand, value)) return;
                _clearImageCommand = value;
                RaisePropertyChanged(nameof(ClearImageCommand));
            }
        }

        public ICommand SubmitCommand
        {
            get => _submitCommand;

            set
            {
                if (Equals(_submitCommand, value)) return;
                _submitCommand = value;
                RaisePropertyChanged(nameof(SubmitCommand));
            }
        }

        /// <summary>
        /// Ordinal comparison means only a real text change raises PropertyChanged, including a
        /// change of case.
        /// </summary>
        public string Problems
        {
            get
            {
                return _problems;
            }

            set
            {
                if (string.Equals(_problems, value, StringComparison.Ordinal)) return;
                _problems = value;
                RaisePropertyChanged(nameof(Problems));
            }
        }

        private readonly IRenterService _renterService;
        private ICommand _uploadImageCommand;
        private ICommand _clearImageCommand;
        private ICommand _submitCommand;
        private string _problems;
        /// <summary>
        /// Starts empty; the first slot is added in ViewIsAppearing rather than here.
        /// </summary>
        private ObservableCollection<ComplaintPhotoViewModel> _photos = new ObservableCollection<ComplaintPhotoViewModel>();
        /// <summary>
        /// Stays 0 unless Init receives a TripViewModel, and SubmitAsync treats 0 as missing and
        /// stops with an alert.
        /// </summary>
        private int _carRentalRequestId;

        public HostComplaintPageModel(IRenterService renterService)
        {
            _renterService = renterService;

            // The command parameter is cast to ComplaintPhotoViewModel, so the binding must pass
            // the slot itself; any other type makes the cast throw.
            UploadImageCommand = new Command(async photo => await UploadImageAsync((ComplaintPhotoViewModel)photo));
            ClearImageCommand = new Command(async photo => await ClearImageAsync((ComplaintPhotoViewModel)photo));
            SubmitCommand = new Command(async () => await SubmitAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is TripViewModel vm)
            {
                _carRentalRequestId = vm.CarRentalRequestId;
            }
        }

        /// <summary>
        /// Validates in a fixed order: empty description, then missing request id, then the tap
        /// guard, so both alerts can show even while another press is in progress.
        /// </summary>
        private async Task SubmitAsync()
        {
            if (string.IsNullOrEmpty(Problems))
            {
                Utils.ShowAlert(AppResources.Alert, AppResources.PleaseEnterDesc);
                return;
            }

            if (_carRentalRequestId == 0)
            {
                Utils.ShowAlert(AppResources.Alert, "Something went wrong. Please try again later");
                return;
            }

            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            try
            {

                SubmitComplaintDTO submitComplaintDTO = new SubmitComplaintDTO
                {
                    Problems = this.Problems,
                    CarRentalRequestId = _carRentalRequestId
                };

                // The complaint must exist before photos can be attached, because each upload
                // carries the id returned here; an id of 0 or less skips the uploads and the
                // success alert, but the popup is still hidden and the page still closes.
                int complaintId = await _renterService.HostSubmitComplaint(submitComplaintDTO);

                if (complaintId > 0)
                {
                    if (Photos.Count > 0)
                    {
                        var uploadTasks = new List<Task>();

                        // Only slots holding a taken photo are sent; for example, three photos
                        // plus the trailing empty slot produce three upload tasks.
                        foreach (var photo in Photos.Where(x => x.MyMediaFile != null).ToList())
                        {
                            SubmitComplaintPhotoDTO submitComplaintPhotoDTO = new SubmitComplaintPhotoDTO
                            {
                                ComplaintId = complaintId,
                                Photo = photo.MyMediaFile.GetStreamWithImageRotatedForExternalStorage()
                            };

                            uploadTasks.Add(_renterService.HostSubmitComplaintPhoto(submitComplaintPhotoDTO));
                        }

                        // Uploads run concurrently; if any one throws, the success alert is skipped and
                        // the catch below hides the popup.
                        await Task.WhenAll(uploadTasks);
                    }

                    // Tells subscribers to reload rental lists before this page is popped.
                    MessagingCenter.Send(this, "refreshRentals");
                    Utils.ShowAlert(AppResources.Success, AppResources.ComplaintIsSubmitted);

                }

                await PopupUtils.HideLoadingPopupAsync();
                await CoreMethods.PopPageModel();
            }
            catch (Exception)
            {
                await PopupUtils.HideLoadingPopupAsync();
                Utils.ShowAlert(AppResources.Alert, "Something went wrong. Please try again later");
            }
            // Reached after both success and failure and reopens the commands; the early
            // validation returns happen before the flag is cleared, so they need no reset.
            IsPressEnabled = true;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The flag keeps later appearances from repeating the page removal or adding another
            // empty slot.
            if (IsFirstLoad)
            {
                RemovePageBefore();
                InitiateImageLayout();
                IsFirstLoad = false;
            }
        }

        private void InitiateImageLayout()
        {
            Photos.Add(new ComplaintPhotoViewModel { MyImageSource = null, MyMediaFile = null });
        }

        /// <summary>
        /// Fills the given slot from the camera; a cancelled capture (null file) leaves the slot
        /// and the list unchanged. The permission check runs before the tap guard, so a denial
        /// returns without touching IsPressEnabled.
        /// </summary>
        private async Task UploadImageAsync(ComplaintPhotoViewModel photo)
        {
            if (!await PermissionUtils.IsCameraPermissionGranted()) return;

            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            var mediaFile = await Utils.TakePhotoAsync(false);

            if (mediaFile != null)
            {
                photo.MyMediaFile = mediaFile;
                // The source is a factory over the stored file, so each image load opens a fresh
                // rotated stream.
                photo.MyImageSource = ImageSource.FromStream(() => photo.MyMediaFile.GetStreamWithImageRotatedForExternalStorage());

                // Caps the slots at five. With four filled slots plus one empty slot, the count is
                // 5, so filling the fifth adds no new empty slot.
                if (Photos.Count < 5)
                {
                    Photos.Add(new ComplaintPhotoViewModel { MyMediaFile = null, MyImageSource = null });
                }
            }
            IsPressEnabled = true;
        }

        /// <summary>
        /// Nulls the slot's file and image and then removes the slot, so a cleared photo is never
        /// uploaded on submit.
        /// </summary>
        private async Task ClearImageAsync(ComplaintPhotoViewModel photo)
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            photo.MyMediaFile = null;
            photo.MyImageSource = null;

            Photos.Remove(photo);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Removes the first EndSessionPage, if any, from two stacks: the current page's stack and
        /// the one reached through the first page in that stack. Expects CurrentPage to be set.
        /// </summary>
        private void RemovePageBefore()
        {
            var navigationStack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            var navigation2 = navigationStack?.FirstOrDefault()?.Navigation;


            if (navigation2 != null)
            {
                if (navigation2.NavigationStack.Any(x => x is EndSessionPage))
                    navigation2.RemovePage(navigation2.NavigationStack.FirstOrDefault(x => x is EndSessionPage));
            }

            if (navigationStack != null)
            {
                if (navigationStack.Any(x => x is EndSessionPage))
                    navigation.RemovePage(navigationStack.FirstOrDefault(x => x is EndSessionPage));
            }
        }
    }
}
