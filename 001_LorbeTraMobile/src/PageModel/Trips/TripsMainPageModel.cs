/*
 * Loads the renter's trips, splits them by request status into three observable tab lists, and
 * chooses which page to push when a trip is tapped. The renter service returns the full trip list,
 * which is stored in AllTripList. Accepted requests become ongoing trips, pending requests become
 * upcoming trips, and completed, rejected or cancelled requests become history, each with its own
 * State so the view can show an empty tab. Tapping an ongoing trip asks the pickup-return service
 * for the live rental status, and for some statuses also the photo and review progress, before
 * picking a page. A refresh can come from the command, from "refreshTrips" messages sent by four
 * sender types, or from the first appearance of the view. IsPressEnabled stops a second tap from
 * starting another navigation while one is still running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Trips;
using LorbeTra.Mobile.Services;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Trips
{
    /// <summary>
    /// Uses the inherited IsPressEnabled, IsFirstLoad, CoreMethods, CurrentPage and
    /// RaisePropertyChanged members together with the properties below.
    /// </summary>
    public class TripsMainPageModel : BasePageModel
    {

        /// <summary>
        /// Source of the full trip list for both LoadTrips and RefreshTripsAsync.
        /// </summary>
        private readonly IRenterService _renterService;
        /// <summary>
        /// Used only when an ongoing trip is tapped, to read its current rental status, its
        /// uploaded-image and review flags, and its status log.
        /// </summary>
        private readonly IPickupReturnService _pickupReturnService;

        /// <summary>
        /// Unfiltered result of the last successful fetch; the three Get*List methods filter this
        /// list, so it must be assigned before any of them runs. Equals on a List compares
        /// references, so assigning a freshly built list always raises the change.
        /// </summary>
        private List<RentalJobDTO> _allTripList = new List<RentalJobDTO>();
        public List<RentalJobDTO> AllTripList
        {
            get => _allTripList;
            set
            {
                if (Equals(AllTripList, value))
                {
                    return;
                }
                _allTripList = value;
                RaisePropertyChanged(nameof(AllTripList));
            }
        }

        /// <summary>
        /// The Get*List methods replace this collection wholesale, so the setter's notification is
        /// what rebinds the view; RefreshTripsAsync instead clears it in place, which notifies
        /// through the collection's own events.
        /// </summary>
        private ObservableCollection<TripViewModel> _ongoingList = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> OngoingList
        {
            get => _ongoingList;
            set
            {
                if (Equals(OngoingList, value))
                {
                    return;
                }
                _ongoingList = value;
                RaisePropertyChanged(nameof(OngoingList));
            }
        }

        private ObservableCollection<TripViewModel> _upcomingList = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> UpcomingList
        {
            get => _upcomingList;
            set
            {
                if (Equals(UpcomingList, value))
                {
                    return;
                }
                _upcomingList = value;
                RaisePropertyChanged(nameof(UpcomingList));
            }
        }

        private ObservableCollection<TripViewModel> _historyList = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> HistoryList
        {
            get => _historyList;
            set
            {
                if (Equals(HistoryList, value))
                {
                    return;
                }
                _historyList = value;
                RaisePropertyChanged(nameof(HistoryList));
            }
        }

        /// <summary>
        /// The four commands are assigned once in the constructor and follow the same
        /// compare-then-notify setter pattern as the other properties.
        /// </summary>
        private ICommand _selectOngoingItemCommand;
        public ICommand SelectOngoingItemCommand
        {
            get => _selectOngoingItemCommand;
            set
            {
                if (Equals(_selectOngoingItemCommand, value))
                {
                    return;
                }
                _selectOngoingItemCommand = value;
                RaisePropertyChanged(nameof(SelectOngoingItemCommand));
            }
        }

        private ICommand _selectUpcomingCommand;
        public ICommand SelectUpcomingCommand
        {
            get => _selectUpcomingCommand;
            set
            {
                if (Equals(_selectUpcomingCommand, value))
                {
                    return;
                }
                _selectUpcomingCommand = value;
                RaisePropertyChanged(nameof(SelectUpcomingCommand));
            }
        }

        private ICommand _selectHistoryCommand;
        public ICommand SelectHistoryCommand
        {
            get => _selectHistoryCommand;
            set
            {
                if (Equals(_selectHistoryCommand, value))
                {
                    return;
                }
                _selectHistoryCommand = value;
                RaisePropertyChanged(nameof(SelectHistoryCommand));
            }
        }

        private ICommand _refreshTripsCommand;
        public ICommand RefreshTripsCommand
        {
            get => _refreshTripsCommand;
            set
            {
                if (Equals(_refreshTripsCommand, value))
                {
                    return;
                }
                _refreshTripsCommand = value;
                RaisePropertyChanged(nameof(RefreshTripsCommand));
            }
        }


        /// <summary>
        /// Bound to the list selection. Each select method resets it to null when it finishes.
        /// Because the setter ignores an equal value, leaving the old item in place would make
        /// tapping the same row again raise no change.
        /// </summary>
        private TripViewModel _selectedOngoingItem;
        public TripViewModel SelectedOngoingItem
        {
            get => _selectedOngoingItem;
            set
            {
                if (Equals(_selectedOngoingItem, value))
                {
                    return;
                }
                _selectedOngoingItem = value;
                RaisePropertyChanged(nameof(SelectedOngoingItem));
            }
        }

        private TripViewModel _selectedHistoryItem;
        public TripViewModel SelectedHistoryItem
        {
            get => _selectedHistoryItem;
            set
            {
                if (Equals(_selectedHistoryItem, value))
                {
                    return;
                }
                _selectedHistoryItem = value;
                RaisePropertyChanged(nameof(SelectedHistoryItem));
            }
        }

        private TripViewModel _selectedUpcomingItem;
        public TripViewModel SelectedUpcomingItem
        {
            get => _selectedUpcomingItem;
            set
            {
                if (Equals(_selectedUpcomingItem, value))
                {
                    return;
                }
                _selectedUpcomingItem = value;
                RaisePropertyChanged(nameof(SelectedUpcomingItem));
            }
        }


        /// <summary>
        /// Set to Loading while a fetch is in flight and back to None afterwards, whether the fetch
        /// succeeded or failed.
        /// </summary>
        private State _commonTripState;
        public State CommonTripState
        {
            get => _commonTripState;
            set
            {
                if (_commonTripState == value)
                {
                    return;
                }
                _commonTripState = value;
                RaisePropertyChanged(nameof(CommonTripState));
            }
        }

        /// <summary>
        /// This and the two states below are Empty when their collection has no items and None
        /// otherwise; only the matching Get*List method sets them.
        /// </summary>
        private State _onGoingTripState;
        public State OnGoingTripState
        {
            get => _onGoingTripState;
            set
            {
                if (_onGoingTripState == value)
                {
                    return;
                }
                _onGoingTripState = value;
                RaisePropertyChanged(nameof(OnGoingTripState));
            }
        }

        private State _upcomingTripState;
        public State UpcomingTripState
        {
            get => _upcomingTripState;
            set
            {
                if (_upcomingTripState == value)
                {
                    return;
                }
                _upcomingTripState = value;
                RaisePropertyChanged(nameof(UpcomingTripState));
            }
        }

        private State _completedTripState;
        public State CompletedTripState
        {
            get => _completedTripState;
            set
            {
                if (_completedTripState == value)
                {
                    return;
                }
                _completedTripState = value;
                RaisePropertyChanged(nameof(CompletedTripState));
            }
        }

        /// <summary>
        /// Starts as true.
        /// </summary>
        private bool _isRefreshing = true;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }
                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }



        /// <summary>
        /// Command wraps each async lambda as a plain Action, so Execute returns at the first await
        /// rather than when the navigation or load has finished.
        /// </summary>
        public TripsMainPageModel(IRenterService renterService, IPickupReturnService pickupReturnService)
        {
            _renterService = renterService;
            _pickupReturnService = pickupReturnService;
            SelectOngoingItemCommand = new Command(async () => { await SelectOngoingItemAsync(); });
            SelectUpcomingCommand = new Command(async () => { await SelectUpcomingItemAsync(); });
            SelectHistoryCommand = new Command(async () => { await SelectHistoryItemAsync(); });

            RefreshTripsCommand = new Command(async () => {
                // On iOS only the list of the selected tab is refreshed and the other two are
                // cleared. Other platforms go through LoadTrips, which fills all three lists only
                // on Android.
                if (Device.RuntimePlatform == "iOS")
                {
                    await RefreshTripsAsync();
                }
                else
                {
                    await LoadTrips();
                }
            });


            // Any of the four sender types publishing "refreshTrips" runs the same refresh
            // command. The subscriptions are keyed on this instance, and the finalizer removes
            // them with the same type and message pairs.
            MessagingCenter.Subscribe<PickupReturnService>(this, "refreshTrips", (sender) =>
            {
                RefreshTripsCommand.Execute(null);
            });

            MessagingCenter.Subscribe<RenterAddCarInfoPageModel>(this, "refreshTrips", (sender) =>
            {
                RefreshTripsCommand.Execute(null);
            });

            MessagingCenter.Subscribe<RenterUploadDamagedPhotoPageModel>(this, "refreshTrips", (sender) =>
            {
                RefreshTripsCommand.Execute(null);
            });

            MessagingCenter.Subscribe<RenterControlCarPageModel>(this, "refreshTrips", (sender) =>
            {
                RefreshTripsCommand.Execute(null);
            });
        }

        /// <summary>
        /// Loads only on the first appearance; later appearances rely on the refresh command or a
        /// message. LoadTrips catches its own exceptions, so IsFirstLoad is cleared even when the
        /// first fetch fails.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                await LoadTrips();
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Exits when a navigation is already running (IsPressEnabled false) or when nothing is
        /// selected. Otherwise it blocks further taps for the duration of the push, then re-enables
        /// taps and clears the selection.
        /// </summary>
        private async Task SelectHistoryItemAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            if (SelectedHistoryItem == null)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<JourneyDetailsPageModel>(SelectedHistoryItem, false, true);
            IsPressEnabled = true;
            SelectedHistoryItem = null;
        }

        /// <summary>
        /// Same guard-push-reset sequence as the history handler, except the selection is cleared
        /// before IsPressEnabled is restored.
        /// </summary>
        private async Task SelectUpcomingItemAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            if (SelectedUpcomingItem == null)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TripDetailPageModel>(SelectedUpcomingItem, false, true);
            SelectedUpcomingItem = null;
            IsPressEnabled = true;
        }

        /// <summary>
        /// Fetches the live rental status and then pushes at most one page chosen by that status.
        /// Each status value appears in exactly one of the separate if blocks below, so only one
        /// block can match. A status listed in none of them pushes nothing, and the method just
        /// clears the selection and re-enables taps.
        /// </summary>
        private async Task SelectOngoingItemAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            if (SelectedOngoingItem == null)
            {
                return;
            }
            IsPressEnabled = false;

            // The loading popup covers only the status call; it is hidden on both the failure path
            // and the success path before any page is pushed.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");

            GetRentalStatusDTO param = new GetRentalStatusDTO();
            param.CarRentalRequestId = SelectedOngoingItem.CarRentalRequestId;

            RentalStatus currentRentalStatus;
            try
            {
                currentRentalStatus = await _pickupReturnService.GetCurrentRentalStatus(param);
            }
            catch (Exception)
            {
                await PopupUtils.HideLoadingPopupAsync();
                IsPressEnabled = true;
                return;
            }

            await PopupUtils.HideLoadingPopupAsync();

            // Statuses before the car reaches the renter. Self pickup shows the guest pickup
            // details page; any other pickup method shows the trip status page.
            if (
                currentRentalStatus == RentalStatus.New ||
                currentRentalStatus == RentalStatus.HostDeparted ||
                currentRentalStatus == RentalStatus.DasherFound ||
                currentRentalStatus == RentalStatus.DasherDepartedToHost ||
                currentRentalStatus == RentalStatus.DasherStartDelivering ||
                currentRentalStatus == RentalStatus.NoDasher
               )
            {
                if (SelectedOngoingItem.PickupMethod == CarPickupMethod.SelfPickup)
                {
                    await CoreMethods.PushPageModel<GuestPickup.GuestViewPickupDetailsPageModel>(SelectedOngoingItem, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<TripStatusPageModel>(SelectedOngoingItem, false, true);
                }
            }

            // The host has handed the car over. For self pickup, and for delivery done by the
            // owner, the renter walks three steps in order: pickup photos, damage photos, then car
            // control. The first unfinished step is pushed; for example, pickup photos done but
            // damage photos not done leads to RenterUploadDamagedPhotoPageModel. Other delivery
            // options show the trip status page.
            if (currentRentalStatus == RentalStatus.HostDropOffQRScanned ||
                currentRentalStatus == RentalStatus.HostUploadedDropOffPhoto)
            {
                // This call shows its own loading popup, which does not overlap the status popup
                // because that one was already hidden.
                RentalImageReviewStatusDTO imageInfo = await GetUploadedDocumentInfo(SelectedOngoingItem.CarRentalRequestId);
                if ((SelectedOngoingItem.PickupMethod == CarPickupMethod.SelfPickup) || (SelectedOngoingItem.PickupMethod == CarPickupMethod.Delivery && SelectedOngoingItem.CarDeliveryOption == CarDeliveryOption.OwnerDelivery))
                {
                    if (!imageInfo.IsRenterPickupPhotoCompleted)
                    {
                        await CoreMethods.PushPageModel<RenterAddCarInfoPageModel>(SelectedOngoingItem, false, true);
                    }
                    else if (!imageInfo.IsRenterDamagedPhotoCompleted)
                    {
                        await CoreMethods.PushPageModel<RenterUploadDamagedPhotoPageModel>(SelectedOngoingItem, false, true);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<RenterControlCarPageModel>(SelectedOngoingItem, false, true);
                    }
                }
                else
                {
                    await CoreMethods.PushPageModel<TripStatusPageModel>(SelectedOngoingItem, false, true);
                }

            }


            // Drop-off by the Dasher uses the same three-step photo sequence, whatever the pickup
            // method.
            if (currentRentalStatus == RentalStatus.DasherDropOffQRScanned ||
                currentRentalStatus == RentalStatus.DasherUploadedDropOffPhoto)
            {
                RentalImageReviewStatusDTO imageInfo = await GetUploadedDocumentInfo(SelectedOngoingItem.CarRentalRequestId);
                if (!imageInfo.IsRenterPickupPhotoCompleted)
                {
                    await CoreMethods.PushPageModel<RenterAddCarInfoPageModel>(SelectedOngoingItem, false, true);
                }
                else if (!imageInfo.IsRenterDamagedPhotoCompleted)
                {
                    await CoreMethods.PushPageModel<RenterUploadDamagedPhotoPageModel>(SelectedOngoingItem, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<RenterControlCarPageModel>(SelectedOngoingItem, false, true);
                }
            }


            if (currentRentalStatus == RentalStatus.RentalSessionStart)
            {
                await CoreMethods.PushPageModel<RenterControlCarPageModel>(SelectedOngoingItem, false, true);
            }

            if (currentRentalStatus == RentalStatus.RentalSessionEnd)
            {
                await CoreMethods.PushPageModel<RenterEndSessionPageModel>(SelectedOngoingItem, false, true);
            }

            // Checks the status log for a RentalSessionEnd entry. A null result means the session
            // has not ended, so the control page is shown; any logged entry leads to the
            // end-session page.
            if (currentRentalStatus == RentalStatus.DasherDepartedToGuest)
            {
                GetCarRequestStatusLogDTO dto = new GetCarRequestStatusLogDTO();
                dto.CarRentalRequestId = SelectedOngoingItem.CarRentalRequestId;
                dto.RentalStatus = RentalStatus.RentalSessionEnd;
                CarRequestStatusLogDTO res = await _pickupReturnService.GetCarRequestStatusLog(dto);
                if (res == null)
                {
                    await CoreMethods.PushPageModel<RenterControlCarPageModel>(SelectedOngoingItem, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<RenterEndSessionPageModel>(SelectedOngoingItem, false, true);
                }
            }

            if (currentRentalStatus == RentalStatus.GuestDropOffQRScanned)
            {
                await CoreMethods.PushPageModel<RenterDropOffUploadImagePageModel>(SelectedOngoingItem, false, true);
            }

            // Return-phase statuses. If the renter has not yet reviewed the trip, the review page
            // opens with the trip wrapped in a ReviewPageViewModel; otherwise the trip detail page
            // is shown.
            if (currentRentalStatus == RentalStatus.GuestUploadedDropOffPhoto ||
                currentRentalStatus == RentalStatus.DasherStartReturning ||
                currentRentalStatus == RentalStatus.DasherReturnDropOffQRScanned ||
                currentRentalStatus == RentalStatus.DasherReturnUploadedDropOffPhoto)
            {
                RentalImageReviewStatusDTO imageInfo = await GetUploadedDocumentInfo(SelectedOngoingItem.CarRentalRequestId);
                if (!imageInfo.IsRenterReviewed)
                {
                    ReviewPageViewModel viewModel = new ReviewPageViewModel();
                    viewModel.TripViewModel = SelectedOngoingItem;
                    await CoreMethods.PushPageModel<RenterWriteReviewPageModel>(viewModel, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<TripDetailPageModel>(SelectedOngoingItem, false, true);
                }
            }

            // Runs after whichever push was awaited has completed, or straight away when no status
            // matched.
            SelectedOngoingItem = null;
            IsPressEnabled = true;
        }

        /// <summary>
        /// Wraps the image and review status call in its own loading popup and returns the DTO
        /// whose IsRenterPickupPhotoCompleted, IsRenterDamagedPhotoCompleted and IsRenterReviewed
        /// flags drive the branches above.
        /// </summary>
        private async Task<RentalImageReviewStatusDTO> GetUploadedDocumentInfo(int carRentalRequestId)
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            GetRentalStatusDTO param = new GetRentalStatusDTO();
            param.CarRentalRequestId = carRentalRequestId;
            RentalImageReviewStatusDTO status = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(param);
            await PopupUtils.HideLoadingPopupAsync();
            return status;
        }


        /// <summary>
        /// On any exception, including a null trip list rejected by the List constructor, the state
        /// returns to None and every tab keeps its previous content. The ongoing list is always
        /// rebuilt; the upcoming and history lists are rebuilt only on Android.
        /// </summary>
        private async Task LoadTrips()
        {
            try
            {
                CommonTripState = State.Loading;
                List<RentalJobDTO> myTrips = await _renterService.GetAllRenterTrip();

                // Copying into a new list gives the setter a new reference, so the change
                // notification always fires.
                AllTripList = new List<RentalJobDTO>(myTrips);

                GetOngoingList();

                if (Device.RuntimePlatform == "Android")
                {
                    GetUpcomingList();
                    GetCompletedList();
                }


                CommonTripState = State.None;
            }
            catch (Exception)
            {
                CommonTripState = State.None;
            }

        }



        /// <summary>
        /// A failed fetch resets the state and returns before any list is touched. A successful
        /// fetch rebuilds only the list of the selected tab and empties the other two in place.
        /// This method needs CurrentPage to be a TripsMainPage.
        /// </summary>
        private async Task RefreshTripsAsync()
        {
            CommonTripState = State.Loading;
            List<RentalJobDTO> myTrips;
            try
            {
                myTrips = await _renterService.GetAllRenterTrip();
            }
            catch (Exception)
            {
                CommonTripState = State.None;
                return;
            }

            AllTripList = new List<RentalJobDTO>(myTrips);
            // Tab index 0 maps to ongoing and 1 to upcoming; any other index falls through to
            // history.
            if (((TripsMainPage)CurrentPage)._tripTab.SelectedIndex == 0)
            {
                UpcomingList.Clear();
                HistoryList.Clear();
                GetOngoingList();
            }
            else if (((TripsMainPage)CurrentPage)._tripTab.SelectedIndex == 1)
            {
                HistoryList.Clear();
                OngoingList.Clear();
                GetUpcomingList();
            }
            else
            {
                UpcomingList.Clear();
                OngoingList.Clear();
                GetCompletedList();
            }
            CommonTripState = State.None;
        }

        /// <summary>
        /// Keeps Accepted requests, sorted by ascending StartTime, so a trip starting earlier is
        /// listed before one starting later. No matches yields a new empty collection and the Empty
        /// state.
        /// </summary>
        public void GetOngoingList()
        {
            var tempList = AllTripList.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Accepted).ToList();
            if (tempList.Count > 0)
            {
                List<RentalJobDTO> onGoingTripList = tempList.OrderBy(x => x.StartTime).ToList();
                List<TripViewModel> ongoingViewModel = ConvertDTOtoVM(onGoingTripList);
                OngoingList = new ObservableCollection<TripViewModel>(ongoingViewModel);
            }
            else
            {
                OngoingList = new ObservableCollection<TripViewModel>();
            }
            if (OngoingList == null || OngoingList.Count == 0)
            {
                OnGoingTripState = State.Empty;
            }
            else
            {
                OnGoingTripState = State.None;
            }
        }


        /// <summary>
        /// Same shape as GetOngoingList, but keeps Pending requests, again with the soonest start
        /// first.
        /// </summary>
        public void GetUpcomingList()
        {
            var tempList = AllTripList.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Pending).ToList();
            if (tempList.Count > 0)
            {
                List<RentalJobDTO> upcomingTripList = tempList.OrderBy(x => x.StartTime).ToList();
                List<TripViewModel> upcomingViewModel = ConvertDTOtoVM(upcomingTripList);
                UpcomingList = new ObservableCollection<TripViewModel>(upcomingViewModel);

            }
            else
            {
                UpcomingList = new ObservableCollection<TripViewModel>();
            }
            if (UpcomingList == null || UpcomingList.Count == 0)
            {
                UpcomingTripState = State.Empty;
            }
            else
            {
                UpcomingTripState = State.None;
            }
        }

        /// <summary>
        /// History covers Completed, Rejected, AutoCancelled and AdminCancel requests, sorted by
        /// descending StartTime so the most recently started trip comes first. Statuses outside
        /// these four groups and Accepted or Pending appear in no tab.
        /// </summary>
        public void GetCompletedList()
        {
            var tempList = AllTripList.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Completed || x.CarRentalRequestStatus == CarRentalRequestStatus.Rejected || x.CarRentalRequestStatus == CarRentalRequestStatus.AutoCancelled | x.CarRentalRequestStatus == CarRentalRequestStatus.AdminCancel).ToList();
            if (tempList.Count > 0)
            {
                List<RentalJobDTO> completedTripList = tempList.OrderByDescending(x => x.StartTime).ToList();
                List<TripViewModel> comletedViewModel = ConvertDTOtoVM(completedTripList);
                HistoryList = new ObservableCollection<TripViewModel>(comletedViewModel);
            }
            else
            {
                HistoryList = new ObservableCollection<TripViewModel>();
            }

            if (HistoryList == null || HistoryList.Count == 0)
            {
                CompletedTripState = State.Empty;
            }
            else
            {
                CompletedTripState = State.None;
            }

        }

        /// <summary>
        /// Produces exactly one TripViewModel per DTO, in input order, so the sorting done by the
        /// caller is preserved; an empty input returns an empty list.
        /// </summary>
        private List<TripViewModel> ConvertDTOtoVM(List<RentalJobDTO> dtos)
        {
            List<TripViewModel> viewModels = new List<TripViewModel>();
            foreach (var item in dtos)
            {
                TripViewModel vm = Utils.ConvertRentalDTOtoTripViewModel(item);
                viewModels.Add(vm);
            }
            return viewModels;
        }


        /// <summary>
        /// Removes the four subscriptions made in the constructor, matched by sender type and
        /// message name for this instance; this runs only when the instance is finalized.
        /// </summary>
        ~TripsMainPageModel()
        {
            MessagingCenter.Unsubscribe<PickupReturnService>(this, "refreshTrips");
            MessagingCenter.Unsubscribe<RenterAddCarInfoPageModel>(this, "refreshTrips");
            MessagingCenter.Unsubscribe<RenterUploadDamagedPhotoPageModel>(this, "refreshTrips");
            MessagingCenter.Unsubscribe<RenterControlCarPageModel>(this, "refreshTrips");
        }

    }
}
