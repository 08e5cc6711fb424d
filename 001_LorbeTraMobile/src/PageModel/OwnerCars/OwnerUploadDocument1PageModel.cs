/*
 * Drives the first step of uploading a car's documents: the car grant, the road tax and the
 * insurance note, each as a photo. Init receives either a bare car id for a new car or a
 * CarViewModel for an existing car; in the second case it sets update mode and shows any document
 * URLs the car already has as previews. Each upload command lets the user choose camera or
 * gallery, then keeps the picked MediaFile and shows it as a preview. Each clear command drops
 * both the file and the preview. GoSecondDocumentsPageAsync requires all three previews, sends
 * only the newly picked files through ICarOwnerService at the same time, and then either moves on
 * to the second document page or, when updating a car that already has at least 15 images, marks
 * it pending review and goes back. The IsPressEnabled flag from the base class keeps a second tap
 * from starting a handler while one is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars.Enum;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Essentials;
using Xamarin.Forms;
using MediaFile = Plugin.Media.Abstractions.MediaFile;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    /// <summary>
    /// Holds one preview and one optional new file for each of the three document types; a preview
    /// can exist without a new file when it came from an existing URL.
    /// </summary>
    public class OwnerUploadDocument1PageModel : BasePageModel
    {
        /// <summary>
        /// Used for document uploads and for the review status update at the end of the update
        /// flow.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;
        
        #region Commands

        private ICommand _goSecondDocumentsPageCommand;
        /// <summary>
        /// Every command and property setter below returns early when the value is unchanged, so
        /// RaisePropertyChanged fires only on a real change.
        /// </summary>
        public ICommand GoSecondDocumentsPageCommand
        {
            get => _goSecondDocumentsPageCommand;
            set
            {
                if (object.Equals(_goSecondDocumentsPageCommand, value))
                    return;

                _goSecondDocumentsPageCommand = value;
                RaisePropertyChanged(nameof(GoSecondDocumentsPageCommand));
            }
        }

        private ICommand _uploadCarGrantCommand;
        public ICommand UploadCarGrantCommand
        {
            get => _uploadCarGrantCommand;
            set
            {
                if (object.Equals(_uploadCarGrantCommand, value))
                    return;

                _uploadCarGrantCommand = value;
                RaisePropertyChanged(nameof(UploadCarGrantCommand));
            }
        }

        private ICommand _uploadRoadTaxCommand;
        public ICommand UploadRoadTaxCommand
        {
            get => _uploadRoadTaxCommand;
            set
            {
                if (object.Equals(_uploadRoadTaxCommand, value))
                    return;

                _uploadRoadTaxCommand = value;
                RaisePropertyChanged(nameof(UploadRoadTaxCommand));
            }
        }

        private ICommand _uploadInsuranceNoteCommand;
        public ICommand UploadInsuranceNoteCommand
        {
            get => _uploadInsuranceNoteCommand;
            set
            {
                if (object.Equals(_uploadInsuranceNoteCommand, value))
                    return;

                _uploadInsuranceNoteCommand = value;
                RaisePropertyChanged(nameof(UploadInsuranceNoteCommand));
            }
        }

        private ICommand _clearCarGrantCommand;
        public ICommand ClearCarGrantCommand
        {
            get => _clearCarGrantCommand;
            set
            {
                if (object.Equals(_clearCarGrantCommand, value))
                    return;

                _clearCarGrantCommand = value;
                RaisePropertyChanged(nameof(ClearCarGrantCommand));
            }
        }

        private ICommand _clearRoadTaxCommand;
        public ICommand ClearRoadTaxCommand
        {
            get => _clearRoadTaxCommand;
            set
            {
                if (object.Equals(_clearRoadTaxCommand, value))
                    return;

                _clearRoadTaxCommand = value;
                RaisePropertyChanged(nameof(ClearRoadTaxCommand));
            }
        }

        private ICommand _clearInsuranceNoteCommand;
        public ICommand ClearInsuranceNoteCommand
        {
            get => _clearInsuranceNoteCommand;
            set
            {
                if (object.Equals(_clearInsuranceNoteCommand, value))
                    return;

                _clearInsuranceNoteCommand = value;
                RaisePropertyChanged(nameof(ClearInsuranceNoteCommand));
            }
        }


        #endregion

        #region Bindable Properties

        private int _carId;
        /// <summary>
        /// Id sent with every AddCarDocument request. It comes from int init data, or from CarVm.Id
        /// in update mode.
        /// </summary>
        public int CarId
        {
            get => _carId;
            set
            {
                if (_carId == value)
                    return;

                _carId = value;
                RaisePropertyChanged(nameof(CarId));
            }
        }

        private bool _isUpdateMode;
        /// <summary>
        /// True only when Init received a CarViewModel. GoSecondDocumentsPageAsync uses it to
        /// choose between pushing the next page with the id and the update branch.
        /// </summary>
        public bool IsUpdateMode
        {
            get => _isUpdateMode;
            set
            {
                if (_isUpdateMode == value)
                    return;

                _isUpdateMode = value;
                RaisePropertyChanged(nameof(IsUpdateMode));
            }
        }

        private ImageSource _carGrant;
        /// <summary>
        /// Preview bound by the view. It holds either a URI source for an existing document or a
        /// stream source for a new photo. Null counts as missing and blocks
        /// GoSecondDocumentsPageAsync.
        /// </summary>
        public ImageSource UploadedCarGrant
        {
            get => _carGrant;
            set
            {
                if (object.Equals(_carGrant, value))
                    return;

                _carGrant = value;
                RaisePropertyChanged(nameof(UploadedCarGrant));
            }
        }

        /// <summary>
        /// Set only when the user picks a new photo in this session. Its non-null value is what
        /// causes an upload, because a preview loaded from a URL leaves it null.
        /// </summary>
        private MediaFile _carGrantMedia;
        
        private ImageSource _roadTax;
        public ImageSource UploadedRoadTax
        {
            get => _roadTax;
            set
            {
                if (object.Equals(_roadTax, value))
                    return;

                _roadTax = value;
                RaisePropertyChanged(nameof(UploadedRoadTax));
            }
        }
        
        /// <summary>
        /// Works the same way as _carGrantMedia, for the road tax document.
        /// </summary>
        private MediaFile _roadTaxMedia;

        private ImageSource _carInsurance;
        public ImageSource UploadedInsuranceNote
        {
            get => _carInsurance;
            set
            {
                if (object.Equals(_carInsurance, value))
                    return;

                _carInsurance = value;
                RaisePropertyChanged(nameof(UploadedInsuranceNote));
            }
        }
        
        /// <summary>
        /// Works the same way as _carGrantMedia, for the insurance note.
        /// </summary>
        private MediaFile _insuranceNoteMedia;
        
        private bool _isShowingCarGrantError;
        /// <summary>
        /// Set by Init only when the car already has a document list. An upload handler clears it
        /// once a photo is picked. The clear commands leave it as it is.
        /// </summary>
        public bool IsShowingCarGrantError
        {
            get => _isShowingCarGrantError;
            set
            {
                if (_isShowingCarGrantError == value)
                    return;

                _isShowingCarGrantError = value;
                RaisePropertyChanged(nameof(IsShowingCarGrantError));
            }
        }

        private bool _isShowingRoadTaxError;
        public bool IsShowingRoadTaxError
        {
            get => _isShowingRoadTaxError;
            set
            {
                if (_isShowingRoadTaxError == value)
                    return;

                _isShowingRoadTaxError = value;
                RaisePropertyChanged(nameof(IsShowingRoadTaxError));
            }
        }

        private bool _isShowingCarInsuranceError;
        public bool IsShowingCarInsuranceError
        {
            get => _isShowingCarInsuranceError;
            set
            {
                if (_isShowingCarInsuranceError == value)
                    return;

                _isShowingCarInsuranceError = value;
                RaisePropertyChanged(nameof(IsShowingCarInsuranceError));
            }
        }
        
        private CarViewModel _carVm;
        /// <summary>
        /// The car being edited. It stays null in the new-car flow, and CheckShouldUpdate then
        /// treats every document as needing an upload.
        /// </summary>
        public CarViewModel CarVm
        {
            get => _carVm;
            set
            {
                if (object.Equals(_carVm, value))
                    return;

                _carVm = value;
                RaisePropertyChanged(nameof(CarVm));
            }
        }

        #endregion

        /// <summary>
        /// Each command wraps its async method in a lambda, so the Command starts the task and does
        /// not await it.
        /// </summary>
        public OwnerUploadDocument1PageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            GoSecondDocumentsPageCommand = new Command(async () => await GoSecondDocumentsPageAsync());
            UploadCarGrantCommand = new Command(async () => await UploadCarGrantAsync());
            UploadRoadTaxCommand = new Command(async () => await UploadRoadTaxAsync());
            UploadInsuranceNoteCommand = new Command(async () => await UploadInsuranceNoteAsync());
            ClearCarGrantCommand = new Command(async () => await ClearCarGrantAsync());
            ClearRoadTaxCommand = new Command(async () => await ClearRoadTaxAsync());
            ClearInsuranceNoteCommand = new Command(async () => await ClearInsuranceNoteAsync());
        }

        /// <summary>
        /// The two pattern checks do not overlap. An int only sets CarId and leaves CarVm null,
        /// while a CarViewModel also switches on update mode and fills the previews.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            
            if (initData is int id)
            {
                CarId = id;
            }

            if (initData is CarViewModel vm)
            {
                IsUpdateMode = true;
                CarVm = vm;
                CarId = CarVm.Id;

                // With a null or empty list, no preview is filled and the three error flags keep
                // their default false.
                if (vm.DocumentUrlList is not null && vm.DocumentUrlList.Count > 0)
                {
                    // For each type the first document of that type is taken. Its Url is turned
                    // into a URI image source only when it is not null, so a type with no entry
                    // keeps a null preview.
                    if (vm.DocumentUrlList.Where((CarDocumentViewModel x) =>
                                                     x.CarDocumentType == CarDocumentType.CarGrant)
                                                     ?.FirstOrDefault()?.Url is not null)
                    {
                        UploadedCarGrant =
                            ImageSource.FromUri(new Uri(vm.DocumentUrlList
                                                          .Where((CarDocumentViewModel x) =>
                                                                     x.CarDocumentType == CarDocumentType.CarGrant)
                                                          ?.FirstOrDefault()?.Url));
                    }

                    if (vm.DocumentUrlList.Where((CarDocumentViewModel x) =>
                                                     x.CarDocumentType == CarDocumentType.RoadTax)
                                                     ?.FirstOrDefault()?.Url is not null)
                    {
                        UploadedRoadTax =
                            ImageSource.FromUri(new Uri(vm.DocumentUrlList
                                                          .Where((CarDocumentViewModel x) =>
                                                                     x.CarDocumentType == CarDocumentType.RoadTax)
                                                          ?.FirstOrDefault()?.Url));
                    }

                    if (vm.DocumentUrlList.Where((CarDocumentViewModel x) =>
                                                     x.CarDocumentType == CarDocumentType.Insurance)
                                                     ?.FirstOrDefault()?.Url is not null)
                    {
                        UploadedInsuranceNote =
                            ImageSource.FromUri(new Uri(vm.DocumentUrlList
                                                          .Where((CarDocumentViewModel x) =>
                                                                     x.CarDocumentType == CarDocumentType.Insurance)
                                                          ?.FirstOrDefault()?.Url));
                    }

                    // Any type that received no URL above is flagged. For example, a car with only
                    // a road tax URL shows the car grant and insurance errors.
                    IsShowingCarGrantError = UploadedCarGrant is null;
                    IsShowingRoadTaxError = UploadedRoadTax is null;
                    IsShowingCarInsuranceError = UploadedInsuranceNote is null;
                }
            }
        }

        /// <summary>
        /// Runs each time the page appears, so the earlier car detail pages are taken off the stack
        /// whenever this page comes back into view.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            RemovePageBefore();
        }
        
        /// <summary>
        /// The permission check comes before the IsPressEnabled guard, so a denied permission
        /// returns without touching the flag.
        /// </summary>
        private async Task UploadCarGrantAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }
            
            if (!IsPressEnabled)
                return;
            
            // The picker runs on the main thread. The cancel text is read but not added, so only
            // two options are offered.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var sourceOptions = new List<SelectionModel>();
                string pickPhoto = AppResources.SelectPhoto;
                string camera = AppResources.Camera;
                string cancel = AppResources.Cancel;
                
                sourceOptions.Add(new SelectionModel { Value = pickPhoto });
                sourceOptions.Add(new SelectionModel { Value = camera });

                var selectedOption = await PopupUtils
                                                .ShowSelectListPopupAsync(sourceOptions,
                                                                          AppResources.ChooseOne,
                                                                          null);

                // A null or empty result means the popup was closed without a choice, and nothing
                // changes.
                if (!string.IsNullOrEmpty(selectedOption))
                {
                    // The inner block is only queued here. IsPressEnabled goes back to true right
                    // after queueing and does not wait for the camera or gallery to return.
                    IsPressEnabled = false;

                    MediaFile image = null;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (selectedOption == camera)
                        {
                            image = await Utils.TakePhotoAsync(isSeflie: false);
                        }
                        else if (selectedOption == pickPhoto)
                        {
                            image = await Utils.ChooseFromGallery();
                        }

                        // A null image, for example when the camera or gallery is dismissed,
                        // leaves the earlier preview and file in place.
                        if (image != null)
                        {
                            _carGrantMedia = image;
                            // The stream factory reads the field each time the image source loads,
                            // so it always opens a fresh rotated stream from the current file.
                            UploadedCarGrant = ImageSource.FromStream(() => _carGrantMedia.GetStreamWithImageRotatedForExternalStorage());
                            IsShowingCarGrantError = false;
                        }
                    });

                    IsPressEnabled = true;
                }
            });
        }

        /// <summary>
        /// Same flow as UploadCarGrantAsync, but it fills _roadTaxMedia, UploadedRoadTax and the
        /// road tax error flag.
        /// </summary>
        private async Task UploadRoadTaxAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }
            if (!IsPressEnabled)
                return;
            
            Device.BeginInvokeOnMainThread(async () =>
            {
                var sourceOptions = new List<SelectionModel>();
                string pickPhoto = AppResources.SelectPhoto;
                string camera = AppResources.Camera;
                string cancel = AppResources.Cancel;
                
                sourceOptions.Add(new SelectionModel { Value = pickPhoto });
                sourceOptions.Add(new SelectionModel { Value = camera });

                var selectedOption = await PopupUtils
                                                .ShowSelectListPopupAsync(sourceOptions,
                                                                          AppResources.ChooseOne,
                                                                          null);

                if (!string.IsNullOrEmpty(selectedOption))
                {
                    IsPressEnabled = false;

                    MediaFile image = null;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (selectedOption == camera)
                        {
                            image = await Utils.TakePhotoAsync(isSeflie: false);
                        }
                        else if (selectedOption == pickPhoto)
                        {
                            image = await Utils.ChooseFromGallery();
                        }

                        if (image != null)
                        {
                            _roadTaxMedia = image;
                            UploadedRoadTax = ImageSource.FromStream(() => _roadTaxMedia.GetStreamWithImageRotatedForExternalStorage());
                            IsShowingRoadTaxError = false;
                        }
                    });

                    IsPressEnabled = true;
                }
            });
        }

        /// <summary>
        /// Same flow as UploadCarGrantAsync, but it fills _insuranceNoteMedia,
        /// UploadedInsuranceNote and the insurance error flag.
        /// </summary>
        private async Task UploadInsuranceNoteAsync()
        {
            if (!await PermissionUtils.IsPhotoAccessPermissionGranted())
            {
                return;
            }
            
            if (!IsPressEnabled)
                return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                var sourceOptions = new List<SelectionModel>();
                string pickPhoto = AppResources.SelectPhoto;
                string camera = AppResources.Camera;
                string cancel = AppResources.Cancel;
                
                sourceOptions.Add(new SelectionModel { Value = pickPhoto });
                sourceOptions.Add(new SelectionModel { Value = camera });

                var selectedOption = await PopupUtils
                                                .ShowSelectListPopupAsync(sourceOptions,
                                                                          AppResources.ChooseOne,
                                                                          null);

                if (!string.IsNullOrEmpty(selectedOption))
                {
                    IsPressEnabled = false;

                    MediaFile image = null;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (selectedOption == camera)
                        {
                            image = await Utils.TakePhotoAsync(isSeflie: false);
                        }
                        else if (selectedOption == pickPhoto)
                        {
                            image = await Utils.ChooseFromGallery();
                        }

                        if (image != null)
                        {
                            _insuranceNoteMedia = image;
                            UploadedInsuranceNote = ImageSource.FromStream(() => _insuranceNoteMedia.GetStreamWithImageRotatedForExternalStorage());
                            IsShowingCarInsuranceError = false;
                        }
                    });

                    IsPressEnabled = true;
                }
            });
        }

        /// <summary>
        /// Clears both the new file and the preview, so the document counts as missing again, even
        /// one that came from an existing URL. The method has no await, so it completes
        /// synchronously.
        /// </summary>
        private async Task ClearCarGrantAsync()
        {
            if (!IsPressEnabled)
                return;
            
            IsPressEnabled = false;
            _carGrantMedia = null;
            UploadedCarGrant = null;
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Same as ClearCarGrantAsync, for the road tax fields.
        /// </summary>
        private async Task ClearRoadTaxAsync()
        {
            if (!IsPressEnabled)
                return;
            
            IsPressEnabled = false;
            _roadTaxMedia = null;
            UploadedRoadTax = null;
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Same as ClearCarGrantAsync, for the insurance note fields.
        /// </summary>
        private async Task ClearInsuranceNoteAsync()
        {
            if (!IsPressEnabled)
                return;
            
            IsPressEnabled = false;
            _insuranceNoteMedia = null;
            UploadedInsuranceNote = null;
            IsPressEnabled = true;
        }

        /// <summary>
        /// Decides whether a document type may be sent. It returns true for a new car. For an
        /// existing car it returns false only when no new file was picked and the car already has a
        /// document of that type.
        /// </summary>
        private bool CheckShouldUpdate(CarDocumentType type)
        {
            if (CarVm == null)
            {
                return true;
            }

            MediaFile media = type switch
            {
                CarDocumentType.CarGrant => _carGrantMedia,
                CarDocumentType.RoadTax => _roadTaxMedia,
                CarDocumentType.Insurance => _insuranceNoteMedia,
                _ => null
            };

            // Example: when editing a car with a road tax document and no new photo picked, media
            // is null and a match is found, so the result is false. If the user picked a new road
            // tax photo, media is set and the result is true.
            if (media == null && CarVm.DocumentUrlList?.FirstOrDefault(x => x.CarDocumentType == type) != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validation comes before the IsPressEnabled guard, so a missing photo shows its alert
        /// even while another action is running.
        /// </summary>
        private async Task GoSecondDocumentsPageAsync()
        {
            if (UploadedCarGrant is null || UploadedRoadTax is null || UploadedInsuranceNote is null)
            {
                await PopupUtils.ShowResultPopupAsync(type: PopupType.Alert,
                                                      title: AppResources.Alert,
                                                      message: AppResources.PleaseUploadRequiredPhotos,
                                                      buttonText: "Ok");
                return;
            }
            
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;
            
            // The loading popup stays on screen for the whole upload, until every request has
            // finished.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var tasks = new List<Task>();

            // An upload needs both conditions. CheckShouldUpdate alone returns true for a new car
            // even without a file, and the media check skips that case.
            if (CheckShouldUpdate(CarDocumentType.Insurance) && _insuranceNoteMedia != null)
            {
                // The rotated photo stream is opened here at request time, separate from the
                // stream the preview uses.
                AddCarDocumentDTO dto = new AddCarDocumentDTO
                {
                    CarId = CarId,
                    CarDocumentType = CarDocumentType.Insurance,
                    Photo = _insuranceNoteMedia.GetStreamWithImageRotatedForExternalStorage(),
                };
                Task requestTask = _carOwnerService.AddCarDocument(dto);
                tasks.Add(requestTask);
            }
            
            // The three requests are started one after another without awaiting, so they run at
            // the same time. Their order only affects which starts first.
            if (CheckShouldUpdate(CarDocumentType.CarGrant) && _carGrantMedia != null)
            {
                AddCarDocumentDTO dto = new AddCarDocumentDTO
                {
                    CarId = CarId,
                    CarDocumentType = CarDocumentType.CarGrant,
                    Photo = _carGrantMedia.GetStreamWithImageRotatedForExternalStorage(),
                };
                Task requestTask = _carOwnerService.AddCarDocument(dto);
                tasks.Add(requestTask);
            }
            
            if (CheckShouldUpdate(CarDocumentType.RoadTax) && _roadTaxMedia != null)
            {
                AddCarDocumentDTO dto = new AddCarDocumentDTO
                {
                    CarId = CarId,
                    CarDocumentType = CarDocumentType.RoadTax,
                    Photo = _roadTaxMedia.GetStreamWithImageRotatedForExternalStorage(),
                };
                Task requestTask = _carOwnerService.AddCarDocument(dto);
                tasks.Add(requestTask);
            }

            // With no new files the list is empty and this completes at once. If any request
            // throws, the exception comes out here before the popup is hidden and before
            // IsPressEnabled is reset.
            await Task.WhenAll(tasks);
            
            await PopupUtils.HideLoadingPopupAsync();


            // In update mode CarVm is not null, because IsUpdateMode is set only together with it
            // in Init.
            if (IsUpdateMode)
            {
                // A car with no image list, or fewer than 15 images, goes on to the second
                // document page with the whole CarVm. For example, 12 images pushes the next page,
                // while 15 or more skips it.
                if (CarVm.ImageUrlList is null || CarVm.ImageUrlList.Count < 15)
                {
                    await CoreMethods.PushPageModel<OwnerUploadDocument2PageModel>(CarVm, false, true);
                }
                else
                {
                    UpdateCarReviewStatusDTO dto = new UpdateCarReviewStatusDTO
                    {
                        CarId = CarVm.Id,
                        ReviewStatus = CarReviewStatus.Pending
                    };
                    // The page pops only when the status update reports success. Otherwise it
                    // stays open and the flag below is reset, so the user can try again.
                    bool isUpdateCarReviewStatusSucceeded = await _carOwnerService.UpdateCarReviewStatus(dto);
                    if (isUpdateCarReviewStatusSucceeded)
                    {
                        await CoreMethods.PopPageModel(false, true);
                    }
                }
            }
            else
            {
                // For a new car only the int id is passed, so the next page gets the same kind of
                // init data this page got.
                await CoreMethods.PushPageModel<OwnerUploadDocument2PageModel>(CarId, false, true);
            }
            
            IsPressEnabled = true;
        }
        
        /// <summary>
        /// Runs two passes. Each pass removes the first instance of each of four car detail page
        /// types, and removes at most one of each type.
        /// </summary>
        private void RemovePageBefore()
        {
            // When CurrentPage has no Navigation, both values are null and both passes are
            // skipped. navigationBase is non-null whenever navigationStack is.
            var navigationStack = CurrentPage.Navigation?.NavigationStack;
            var navigationBase = CurrentPage.Navigation;
            // The first pass uses the Navigation of the bottom page in the stack, which may be a
            // different INavigation from CurrentPage's own.
            var navigation = navigationStack?.FirstOrDefault()?.Navigation;

            if (navigation is not null)
            {
                // Each Any check comes before the RemovePage call, so RemovePage is never given a
                // null page.
                if (navigation.NavigationStack.Any(x => x is Page.OwnerCars.OwnerCarDetails1Page))
                {
                    navigation.RemovePage(navigation.NavigationStack.FirstOrDefault(x => x is Page.OwnerCars.OwnerCarDetails1Page));
                }

                if (navigation.NavigationStack.Any(x => x is Page.OwnerCars.OwnerCarDetails2Page))
                {
                    navigation.RemovePage(navigation.NavigationStack.FirstOrDefault(x => x is Page.OwnerCars.OwnerCarDetails2Page));
                }

                if (navigation.NavigationStack.Any(x => x is Page.OwnerCars.OwnerCarDetails3Page))
                {
                    navigation.RemovePage(navigation.NavigationStack.FirstOrDefault(x => x is Page.OwnerCars.OwnerCarDetails3Page));
                }

                if (navigation.NavigationStack.Any(x => x is Page.OwnerCars.CarDetailsCheckListPage))
                {
                    navigation.RemovePage(navigation.NavigationStack.FirstOrDefault(x => x is Page.OwnerCars.CarDetailsCheckListPage));
                }
            }

            // The second pass searches the stack captured at the start and removes pages through
            // CurrentPage's own navigation.
            if (navigationStack is not null)
            {
                if (navigationStack.Any(x => x is Page.OwnerCars.OwnerCarDetails1Page))
                {
                    navigationBase.RemovePage(navigationStack.FirstOrDefault(x => x is Page.OwnerCars.OwnerCarDetails1Page));
                }

                if (navigationStack.Any(x => x is Page.OwnerCars.OwnerCarDetails2Page))
                {
                    navigationBase.RemovePage(navigationStack.FirstOrDefault(x => x is Page.OwnerCars.OwnerCarDetails2Page));
                }

                if (navigationStack.Any(x => x is Page.OwnerCars.OwnerCarDetails3Page))
                {
                    navigationBase.RemovePage(navigationStack.FirstOrDefault(x => x is Page.OwnerCars.OwnerCarDetails3Page));
                }

                if (navigationStack.Any(x => x is Page.OwnerCars.CarDetailsCheckListPage))
                {
                    navigationBase.RemovePage(navigationStack.FirstOrDefault(x => x is Page.OwnerCars.CarDetailsCheckListPage));
                }
            }
        }
    }
}
