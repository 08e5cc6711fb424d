/*
 * Drives a tabbed list of a car owner's rentals. It fetches every rental job in one call and
 * splits them by request status into three TripViewModel lists: ongoing (Accepted), upcoming
 * (Pending) and completed (Completed, Rejected, AutoCancelled, AdminCancel). Each list has its own
 * State, and CommonRentalState covers the fetch itself. A refresh can come from the refresh
 * command, from a "refreshRentals" message, or from ReverseInit when a pushed page returns true.
 * Tapping an upcoming or completed trip opens the request details page. Tapping an ongoing trip
 * first asks the server for the rental's current stage and then opens the page for that stage,
 * with IsPressEnabled blocking a second tap until navigation is done.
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
using LorbeTra.Mobile.PageModel.DasherDelivery;
using LorbeTra.Mobile.PageModel.GuestPickup;
using LorbeTra.Mobile.PageModel.OwnerDelivery;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    /// <summary>
    /// Page model for the rentals page. CoreMethods, CurrentPage, IsPressEnabled and IsFirstLoad
    /// are not declared here; they are inherited from BasePageModel and used for navigation, tab
    /// lookup, tap guarding and first-load detection.
    /// </summary>
    public class AllRentalPageModel : BasePageModel
    {
        /// <summary>
        /// Supplies the full job list through GetAllRentalJob, which is always called with
        /// CarRentalRequestStatus.All so that filtering happens locally.
        /// </summary>
        readonly ICarOwnerService _carOwnerService;
        /// <summary>
        /// Used only while routing an ongoing trip: it gives the rental's current stage and the
        /// owner's damage-photo review status.
        /// </summary>
        readonly IPickupReturnService _pickupReturnService;

        /// <summary>
        /// Each bindable property below follows the same pattern. The setter returns early when the
        /// new value equals the old one, so PropertyChanged is raised only on a real change.
        /// </summary>
        ICommand getOngoingRentalsCommand;
        public ICommand GetOngoingRentalsCommand
        {
            get => getOngoingRentalsCommand;
            set
            {
                if (Equals(getOngoingRentalsCommand, value))
                {
                    return;
                }
                getOngoingRentalsCommand = value;
                RaisePropertyChanged(nameof(GetOngoingRentalsCommand));
            }
        }
        ICommand getUpcomingRentalsCommand;
        public ICommand GetUpcomingRentalsCommand
        {
            get => getUpcomingRentalsCommand;
            set
            {
                if (Equals(getUpcomingRentalsCommand, value))
                {
                    return;
                }
                getUpcomingRentalsCommand = value;
                RaisePropertyChanged(nameof(GetUpcomingRentalsCommand));
            }
        }
        ICommand getCompletedRentalsCommand;
        public ICommand GetCompletedRentalsCommand
        {
            get => getCompletedRentalsCommand;
            set
            {
                if (Equals(getCompletedRentalsCommand, value))
                {
                    return;
                }
                getCompletedRentalsCommand = value;
                RaisePropertyChanged(nameof(GetCompletedRentalsCommand));
            }
        }
        ICommand refreshAllCommand;
        public ICommand RefreshAllCommand
        {
            get => refreshAllCommand;
            set
            {
                if (Equals(refreshAllCommand, value))
                {
                    return;
                }
                refreshAllCommand = value;
                RaisePropertyChanged(nameof(RefreshAllCommand));
            }
        }
        ICommand selectOngoingRentalCommand;
        public ICommand SelectOngoingRentalCommand
        {
            get => selectOngoingRentalCommand;
            set
            {
                if (Equals(selectOngoingRentalCommand, value))
                {
                    return;
                }
                selectOngoingRentalCommand = value;
                RaisePropertyChanged(nameof(SelectOngoingRentalCommand));
            }
        }
        ICommand selectUpcomingRentalCommand;
        public ICommand SelectUpcomingRentalCommand
        {
            get => selectUpcomingRentalCommand;
            set
            {
                if (Equals(selectUpcomingRentalCommand, value))
                {
                    return;
                }
                selectUpcomingRentalCommand = value;
                RaisePropertyChanged(nameof(SelectUpcomingRentalCommand));
            }
        }
        ICommand selectCompleteRentalCommand;
        public ICommand SelectCompleteRentalCommand
        {
            get => selectCompleteRentalCommand;
            set
            {
                if (Equals(selectCompleteRentalCommand, value))
                {
                    return;
                }
                selectCompleteRentalCommand = value;
                RaisePropertyChanged(nameof(SelectCompleteRentalCommand));
            }
        }
        /// <summary>
        /// Bound to the tapped row of each list. The matching select handler reads it as navigation
        /// data and sets it back to null afterwards, which clears the selection in the view.
        /// </summary>
        TripViewModel selectedOngoingRentals;
        public TripViewModel SelectedOngoingRentals
        {
            get => selectedOngoingRentals;
            set
            {
                if (Equals(selectedOngoingRentals, value))
                {
                    return;
                }
                selectedOngoingRentals = value;
                RaisePropertyChanged(nameof(SelectedOngoingRentals));
            }
        }
        TripViewModel selectedUpcomingRentals;
        public TripViewModel SelectedUpcomingRentals
        {
            get => selectedUpcomingRentals;
            set
            {
                if (Equals(selectedUpcomingRentals, value))
                {
                    return;
                }
                selectedUpcomingRentals = value;
                RaisePropertyChanged(nameof(SelectedUpcomingRentals));
            }
        }
        TripViewModel selectedCompletedRentals;
        public TripViewModel SelectedCompletedRentals
        {
            get => selectedCompletedRentals;
            set
            {
                if (Equals(selectedCompletedRentals, value))
                {
                    return;
                }
                selectedCompletedRentals = value;
                RaisePropertyChanged(nameof(SelectedCompletedRentals));
            }
        }

        /// <summary>
        /// Holds the last successful fetch. Each load replaces it with a fresh copy of the
        /// service's list, and the three Get*List methods filter this field rather than calling the
        /// service again.
        /// </summary>
        List<RentalJobDTO> allJobList = new List<RentalJobDTO>();
        public List<RentalJobDTO> AllJobList
        {
            get => allJobList;
            set
            {
                // List<T> does not override Equals, so this compares references. A newly built
                // list is never equal to the old one, so every load raises PropertyChanged even
                // when the contents are identical.
                if (Equals(AllJobList, value))
                {
                    return;
                }
                allJobList = value;
                RaisePropertyChanged(nameof(AllJobList));
            }
        }

        /// <summary>
        /// The Get*List methods swap in a whole new collection, and the setter then notifies the
        /// view. The Clear calls in RefreshAllAsync instead empty the current instance in place,
        /// which the view sees through the collection's own change events.
        /// </summary>
        ObservableCollection<TripViewModel> onGoingRentals = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> OnGoingRentals
        {
            get => onGoingRentals;
            set
            {
                if (Equals(OnGoingRentals, value))
                {
                    return;
                }
                onGoingRentals = value;
                RaisePropertyChanged(nameof(OnGoingRentals));
            }
        }
        ObservableCollection<TripViewModel> upcomingRentals = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> UpcomingRentals
        {
            get => upcomingRentals;
            set
            {
                if (Equals(UpcomingRentals, value))
                {
                    return;
                }
                upcomingRentals = value;
                RaisePropertyChanged(nameof(UpcomingRentals));
            }
        }
        ObservableCollection<TripViewModel> completedRentals = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> CompletedRentals
        {
            get => completedRentals;
            set
            {
                if (Equals(CompletedRentals, value))
                {
                    return;
                }
                completedRentals = value;
                RaisePropertyChanged(nameof(CompletedRentals));
            }
        }

        bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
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
        /// Loading while the fetch is awaited and None once it ends, on success or failure. The
        /// three per-list states below are only ever set to Empty or None, depending on whether
        /// their list has rows.
        /// </summary>
        State commonRentalState;
        public State CommonRentalState
        {
            get => commonRentalState;
            set
            {
                if (commonRentalState == value)
                {
                    return;
                }
                commonRentalState = value;
                RaisePropertyChanged(nameof(CommonRentalState));
            }
        }
        State onGoingRentalState;
        public State OnGoingRentalState
        {
            get => onGoingRentalState;
            set
            {
                if (onGoingRentalState == value)
                {
                    return;
                }
                onGoingRentalState = value;
                RaisePropertyChanged(nameof(OnGoingRentalState));
            }
        }
        State upcomingRentalState;
        public State UpcomingRentalState
        {
            get => upcomingRentalState;
            set
            {
                if (upcomingRentalState == value)
                {
                    return;
                }
                upcomingRentalState = value;
                RaisePropertyChanged(nameof(UpcomingRentalState));
            }
        }
        State completedRentalState;
        public State CompletedRentalState
        {
            get => completedRentalState;
            set
            {
                if (completedRentalState == value)
                {
                    return;
                }
                completedRentalState = value;
                RaisePropertyChanged(nameof(CompletedRentalState));
            }
        }

        /// <summary>
        /// Assigns the commands and subscribes to the refresh messages. GetOngoingRentalsCommand,
        /// GetUpcomingRentalsCommand and GetCompletedRentalsCommand are not assigned here.
        /// </summary>
        public AllRentalPageModel(
            ICarOwnerService carOwnerService, IPickupReturnService pickupReturnService)
        {
            _carOwnerService = carOwnerService;
            _pickupReturnService = pickupReturnService;

            RefreshAllCommand
                = new Command(async () =>
                {
                    // On iOS a refresh rebuilds only the tab that is showing and empties the other
                    // two. On other platforms it reruns LoadJobs, which rebuilds ongoing and, on
                    // Android only, upcoming and completed as well.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await RefreshAllAsync();
                    }
                    else
                    {
                        await LoadJobs();
                    }
                });

            SelectOngoingRentalCommand
                = new Command(async () => await SelectOngoingRentalAsync());
            SelectUpcomingRentalCommand
                = new Command(async () => await SelectUpcomingRentalAsync());
            SelectCompleteRentalCommand
                = new Command(async () => await SelectCompleteRentalAsync());

            // Three senders use the same "refreshRentals" message: the pickup/return service, the
            // damage-upload page model and the complaint page model. Each one just runs
            // RefreshAllCommand, so the platform split above applies to them too.
            MessagingCenter.Subscribe<Services.PickupReturnService>(this, "refreshRentals", sender =>
            {
                RefreshAllCommand.Execute(null);
            });

            MessagingCenter.Subscribe<UploadCarDamagesPageModel>(this, "refreshRentals", sender =>
            {
                RefreshAllCommand.Execute(null);
            });

            MessagingCenter.Subscribe<HostComplaintPageModel>(this, "refreshRentals", sender =>
             {
                 RefreshAllCommand.Execute(null);
             });
        }

        /// <summary>
        /// Does nothing when no trip is selected or another tap is still being handled. Otherwise
        /// it pushes the details page with the selected trip as its data, then re-enables taps and
        /// clears the selection once the push completes.
        /// </summary>
        async Task SelectCompleteRentalAsync()
        {
            if (SelectedCompletedRentals is null) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<RentalRequestDetailsPageModel>(SelectedCompletedRentals);
            IsPressEnabled = true;
            SelectedCompletedRentals = null;

        }

        /// <summary>
        /// Same flow as the completed-trip handler, but for the upcoming list.
        /// </summary>
        async Task SelectUpcomingRentalAsync()
        {
            if (SelectedUpcomingRentals is null) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<RentalRequestDetailsPageModel>(SelectedUpcomingRentals);
            IsPressEnabled = true;
            SelectedUpcomingRentals = null;
        }

        /// <summary>
        /// Routes an ongoing trip by its server-side stage, not by local data. The page opened
        /// depends on both the stage and the trip's pickup or return method and delivery option,
        /// and a stage with no matching branch opens nothing.
        /// </summary>
        async Task SelectOngoingRentalAsync()
        {
            if (SelectedOngoingRentals is null) return;
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // The popup stays up for the status call only. Because the catch below swallows any
            // exception, HideLoadingPopupAsync is reached whether the call succeeded or not.
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var updateStatusPickup = new GetRentalStatusDTO
            {
                CarRentalRequestId = SelectedOngoingRentals.CarRentalRequestId
            };
            // A request that fails on the way leaves NotFound, as the service gives for an
            // unreachable network, and opens nothing.
            RentalStatus currentStatus = RentalStatus.NotFound;
            try
            {
                currentStatus = await _pickupReturnService.GetCurrentRentalStatus(updateStatusPickup);
            }
            catch (Exception)
            {
            }
            await PopupUtils.HideLoadingPopupAsync();

            // For a new rental, the pickup method is tested before the delivery option. A
            // self-pickup trip therefore goes to the guest pickup page whatever its delivery
            // option is, and a trip matching none of the three conditions opens no page.
            if (currentStatus == RentalStatus.New)
            {
                if (SelectedOngoingRentals.PickupMethod == CarPickupMethod.SelfPickup)
                {
                    await CoreMethods.PushPageModel<GuestPickupDetailsPageModel>(SelectedOngoingRentals);
                }
                else if (SelectedOngoingRentals.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<OwnerDeliveryDetailsPageModel>(SelectedOngoingRentals);
                }
                else if (SelectedOngoingRentals.CarDeliveryOption == CarDeliveryOption.DasherDelivery)
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.HostDeparted)
            {
                // After the host departs, only owner-delivered trips have a page to open. Any
                // other delivery option falls through and opens nothing.
                if (SelectedOngoingRentals.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<OwnerDeliveryDetailsPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.DasherFound ||
                currentStatus == RentalStatus.DasherStartDelivering ||
                currentStatus == RentalStatus.DasherDepartedToHost ||
                currentStatus == RentalStatus.NoDasher)
            {
                // All four dasher-outbound stages share the dasher status page, including
                // NoDasher.
                await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedOngoingRentals);
            }
            else if (currentStatus == RentalStatus.HostDropOffQRScanned)
            {
                // Once the host's drop-off QR has been scanned, the next step is uploading car
                // pictures.
                await CoreMethods.PushPageModel<UploadCarPicturesPageModel>(SelectedOngoingRentals);
            }
            else if (currentStatus == RentalStatus.RentalSessionStart)
            {
                await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedOngoingRentals);
            }
            else if (currentStatus == RentalStatus.HostUploadedDropOffPhoto)
            {
                // This stage belongs to the outbound leg, so it tests the pickup fields.
                // Self-pickup or owner delivery goes to the session page, and any other
                // combination goes to the dasher status page.
                if (SelectedOngoingRentals.PickupMethod == CarPickupMethod.SelfPickup ||
                    SelectedOngoingRentals.CarDeliveryOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedOngoingRentals);
                }
                else
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.DasherDropOffQRScanned ||
                currentStatus == RentalStatus.DasherUploadedDropOffPhoto)
            {
                await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedOngoingRentals);
            }
            else if (currentStatus == RentalStatus.DasherDepartedToGuest)
            {
                // From here on the stages belong to the return leg, so ReturnMethod and
                // CarReturnOption are tested. Only a delivery return by the owner opens the owner
                // pickup page; every other combination opens the rental session page.
                if (SelectedOngoingRentals.ReturnMethod == CarPickupMethod.Delivery &&
                    SelectedOngoingRentals.CarReturnOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<OwnerPickupDetailsPageModel>(SelectedOngoingRentals);
                }
                else
                {
                    await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.RentalSessionEnd ||
                currentStatus == RentalStatus.DasherStartReturning)
            {
                if (SelectedOngoingRentals.ReturnMethod == CarPickupMethod.Delivery &&
                    SelectedOngoingRentals.CarReturnOption == CarDeliveryOption.OwnerDelivery)
                {
                    await CoreMethods.PushPageModel<OwnerPickupDetailsPageModel>(SelectedOngoingRentals);
                }
                else
                {
                    await CoreMethods.PushPageModel<RentalSessionPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.GuestUploadedDropOffPhoto)
            {
                // Like the GuestDropOffQRScanned branch below, this return-leg stage tests the
                // return fields.
                if (SelectedOngoingRentals.ReturnMethod == CarPickupMethod.SelfPickup ||
                    (SelectedOngoingRentals.ReturnMethod == CarPickupMethod.Delivery &&
                    SelectedOngoingRentals.CarReturnOption == CarDeliveryOption.OwnerDelivery))
                {
                    // Makes a second request with its own loading popup. For example, a
                    // self-return whose damage photos are already completed goes to EndSession,
                    // while the same trip with IsOwnerDamagedPhotoCompleted false goes to
                    // UploadCarDamages.
                    var docInfo = await GetUploadedDocumentInfo(SelectedOngoingRentals.CarRentalRequestId);
                    if (docInfo.IsOwnerDamagedPhotoCompleted)
                    {
                        await CoreMethods.PushPageModel<EndSessionPageModel>(SelectedOngoingRentals);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(SelectedOngoingRentals);
                    }
                }
                else
                {
                    // Any other return method on this stage, such as a dasher return, shows the
                    // dasher status page.
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.GuestDropOffQRScanned)
            {
                if (SelectedOngoingRentals.ReturnMethod == CarPickupMethod.SelfPickup ||
                    (SelectedOngoingRentals.ReturnMethod == CarPickupMethod.Delivery &&
                    SelectedOngoingRentals.CarReturnOption == CarDeliveryOption.OwnerDelivery))
                {
                    // Same damage-photo check as in the GuestUploadedDropOffPhoto branch.
                    var docInfo = await GetUploadedDocumentInfo(SelectedOngoingRentals.CarRentalRequestId);
                    if (docInfo.IsOwnerDamagedPhotoCompleted)
                    {
                        await CoreMethods.PushPageModel<EndSessionPageModel>(SelectedOngoingRentals);
                    }
                    else
                    {
                        await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(SelectedOngoingRentals);
                    }
                }
                else
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(SelectedOngoingRentals);
                }
            }
            else if (currentStatus == RentalStatus.DasherReturnDropOffQRScanned ||
                currentStatus == RentalStatus.DasherReturnUploadedDropOffPhoto)
            {
                // The dasher return stages skip the return-method test and go straight to the
                // damage-photo check.
                var docInfo = await GetUploadedDocumentInfo(SelectedOngoingRentals.CarRentalRequestId);
                if (docInfo.IsOwnerDamagedPhotoCompleted)
                {
                    await CoreMethods.PushPageModel<EndSessionPageModel>(SelectedOngoingRentals);
                }
                else
                {
                    await CoreMethods.PushPageModel<UploadCarDamagesPageModel>(SelectedOngoingRentals);
                }
            }

            // Reached after every branch, including NotFound and any stage not listed above. It
            // re-enables taps and clears the selection whether or not a page was pushed.
            IsPressEnabled = true;
            SelectedOngoingRentals = null;
        }

        /// <summary>
        /// Wraps the image and review status call between showing and hiding a loading popup. It
        /// has no catch of its own, so an exception from the service propagates to
        /// SelectOngoingRentalAsync.
        /// </summary>
        async Task<RentalImageReviewStatusDTO> GetUploadedDocumentInfo(int carRentalRequestId)
        {
            await PopupUtils.ShowLoadingPopupAsync("Loading...");
            var dto = new GetRentalStatusDTO
            {
                CarRentalRequestId = carRentalRequestId
            };
            var status = await _pickupReturnService.GetRentalUploadedImageAndReviewStatus(dto);
            await PopupUtils.HideLoadingPopupAsync();

            return status;
        }

        /// <summary>
        /// Loads jobs only on the first appearance, and on every platform it uses LoadJobs rather
        /// than the iOS tab-only path. IsFirstLoad is cleared only after LoadJobs returns, and
        /// LoadJobs catches its own failures, so a failed first load still counts as done.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                await LoadJobs();
                IsFirstLoad = false;
            }

        }

        /// <summary>
        /// Reloads all jobs but rebuilds only the list of the tab currently shown. The two other
        /// collections are emptied in place and their per-list states are left as they were.
        /// </summary>
        private async Task RefreshAllAsync()
        {
            CommonRentalState = State.Loading;
            List<RentalJobDTO> jobs;
            try
            {
                jobs = await _carOwnerService.GetAllRentalJob(CarRentalRequestStatus.All);
            }
            catch (Exception)
            {
                // As in LoadJobs, a failed fetch keeps the lists, ends the loading state and shows
                // the network error.
                CommonRentalState = State.None;
                Utils.ShowNetworkError();
                return;
            }
            // Copies the fetched list before storing it, so later changes to the service's list do
            // not reach AllJobList.
            AllJobList = new List<RentalJobDTO>(jobs);
            // Reads the selected tab directly from the page. Index 0 is ongoing and index 1 is
            // upcoming; any other index, such as 2, is treated as completed.
            var tabView = CurrentPage as Page.Rental.AllRentalPage;
            if (tabView._rentalTab.SelectedIndex == 0)
            {
                //ongoing
                UpcomingRentals.Clear();
                CompletedRentals.Clear();
                GetOngoingList();
            }
            else if (tabView._rentalTab.SelectedIndex == 1)
            {
                //upcoming               
                CompletedRentals.Clear();
                OnGoingRentals.Clear();
                GetUpcomingList();
            }
            else
            {
                //completed
                UpcomingRentals.Clear();
                OnGoingRentals.Clear();
                GetCompletedList();
            }
            CommonRentalState = State.None;
        }

        /// <summary>
        /// Fetches every job and rebuilds ongoing on all platforms, plus upcoming and completed on
        /// Android. On failure the earlier lists and their states stay unchanged.
        /// </summary>
        async Task LoadJobs()
        {
            try
            {
                // A failed fetch keeps the lists as they were; the catch below ends the loading
                // state and shows the network error.
                CommonRentalState = State.Loading;
                List<RentalJobDTO> jobs = await _carOwnerService.GetAllRentalJob(CarRentalRequestStatus.All);
                AllJobList = new List<RentalJobDTO>(jobs);
                GetOngoingList();
                // Only Android builds the upcoming and completed lists in this path. Other
                // platforms rebuild just the ongoing list here.
                if (Device.RuntimePlatform == "Android")
                {
                    GetUpcomingList();
                    GetCompletedList();
                }
                CommonRentalState = State.None;
            }
            catch (Exception)
            {
                CommonRentalState = State.None;
                Utils.ShowNetworkError();
            }
        }

        /// <summary>
        /// Keeps Accepted jobs, sorts them by StartTime from earliest to latest, and converts them
        /// into a new collection. For example, Accepted jobs starting at 10:00 and 09:00 plus one
        /// Pending job give two rows, 09:00 then 10:00, and the Pending job is left for the
        /// upcoming list.
        /// </summary>
        public void GetOngoingList()
        {
            var onOingJobs = AllJobList.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Accepted).ToList();
            if (onOingJobs.Count > 0)
            {
                var organizeJobs = onOingJobs.OrderBy(x => x.StartTime).ToList();

                List<TripViewModel> newTrips = ConvertDTOtoVM(organizeJobs);

                OnGoingRentals = new ObservableCollection<TripViewModel>(newTrips);
            }
            else { OnGoingRentals = new ObservableCollection<TripViewModel>(); }
            // An empty result still yields a new, empty collection, so the view is told to change,
            // and the state becomes Empty so the view can show its empty message.
            if (OnGoingRentals == null || OnGoingRentals.Count == 0)
            {
                OnGoingRentalState = State.Empty;
            }
            else
            {
                OnGoingRentalState = State.None;
            }
        }

        /// <summary>
        /// Keeps Pending jobs, sorted from earliest to latest StartTime. An empty result gives an
        /// empty collection and State.Empty, as in the ongoing list.
        /// </summary>
        public void GetUpcomingList()
        {
            var upcomingJobs = AllJobList.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Pending).ToList();
            if (upcomingJobs.Count > 0)
            {
                var organizeJobs = upcomingJobs.OrderBy(x => x.StartTime).ToList();
                List<TripViewModel> newTrips = ConvertDTOtoVM(organizeJobs);

                UpcomingRentals = new ObservableCollection<TripViewModel>(newTrips);
            }
            else { UpcomingRentals = new ObservableCollection<TripViewModel>(); }

            if (UpcomingRentals == null || UpcomingRentals.Count == 0)
            {
                UpcomingRentalState = State.Empty;
            }
            else
            {
                UpcomingRentalState = State.None;
            }
        }

        /// <summary>
        /// Groups four finished statuses into one list. It sorts by StartTime in descending order,
        /// so the most recent rental comes first, the reverse of the other two lists.
        /// </summary>
        public void GetCompletedList()
        {
            var completedJobs = AllJobList.Where(x => x.CarRentalRequestStatus == CarRentalRequestStatus.Completed || x.CarRentalRequestStatus == CarRentalRequestStatus.Rejected || x.CarRentalRequestStatus == CarRentalRequestStatus.AutoCancelled || x.CarRentalRequestStatus == CarRentalRequestStatus.AdminCancel).ToList();
            if (completedJobs.Count > 0)
            {
                var organizeJobs = completedJobs.OrderByDescending(x => x.StartTime).ToList();
                List<TripViewModel> newTrips = ConvertDTOtoVM(organizeJobs);

                CompletedRentals = new ObservableCollection<TripViewModel>(newTrips);
            }
            else { CompletedRentals = new ObservableCollection<TripViewModel>(); }

            if (CompletedRentals == null || CompletedRentals.Count == 0)
            {
                CompletedRentalState = State.Empty;
            }
            else
            {
                CompletedRentalState = State.None;
            }
        }

        /// <summary>
        /// Converts each job with Utils.ConvertRentalDTOtoTripViewModel and keeps the input order,
        /// so the sort done by the caller carries over to the list shown. An empty input returns an
        /// empty list.
        /// </summary>
        private List<TripViewModel> ConvertDTOtoVM(List<RentalJobDTO> dtos)
        {
            List<TripViewModel> newList = new List<TripViewModel>();

            foreach (var dto in dtos)
            {
                var vm = Utils.ConvertRentalDTOtoTripViewModel(dto);
                newList.Add(vm);
            }

            return newList;
        }

        /// <summary>
        /// Runs when a pushed page returns data. Only a boolean true triggers a refresh; false or a
        /// value of any other type is ignored.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            if (returnedData is bool)
            {
                bool isRefresh = (bool)returnedData;
                if (isRefresh)
                {
                    RefreshAllCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes this instance. It removes the
        /// subscriptions from PickupReturnService and UploadCarDamagesPageModel; the
        /// HostComplaintPageModel subscription is not removed here.
        /// </summary>
        ~AllRentalPageModel()
        {
            MessagingCenter.Unsubscribe<Services.PickupReturnService>(this, "refreshRentals");
            MessagingCenter.Unsubscribe<UploadCarDamagesPageModel>(this, "refreshRentals");
        }
    }
}
