/*
 * Lists the owner's pending rental requests and opens the details page for the one chosen.
 * LoadRequestsAsync asks the owner service for Pending jobs and turns each into a TripViewModel
 * through Utils. It then replaces Bookings and sets the refresh flag and the empty state. A load
 * runs on the first appearance and whenever a CarOwnerService sends "refreshRentalRequest" through
 * MessagingCenter. The subscription is removed when the instance is finalized.
 */
using System;
using System.Collections.Generic;
using FreshMvvm;

// Local references
using LorbeTra.Mobile.Abstractions;
using System.Windows.Input;
using System.Collections.ObjectModel;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using Xamarin.Forms;
using System.Threading.Tasks;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Services;

using CarRentalRequestStatus = LorbeTra.Mobile.Enum.CarRentalRequestStatus;

using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class RentalRequestListPageModel : BasePageModel
    {
        private readonly ICarOwnerService _carOwnerService;

        private ICommand _popImageCommand;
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
                RaisePropertyChanged(nameof(PopImageCommand));
            }
        }

        private ICommand _loadRequestsCommand;
        public ICommand LoadRequestsCommand
        {
            get => _loadRequestsCommand;
            set
            {
                if (Equals(_loadRequestsCommand, value))
                {
                    return;
                }
                _loadRequestsCommand = value;
                RaisePropertyChanged(nameof(LoadRequestsCommand));
            }
        }

        private ICommand _selectRequestCommand;
        public ICommand SelectRequestCommand
        {
            get => _selectRequestCommand;
            set
            {
                if (Equals(_selectRequestCommand, value))
                {
                    return;
                }
                _selectRequestCommand = value;
                RaisePropertyChanged(nameof(SelectRequestCommand));
            }
        }

        /// <summary>
        /// Each load replaces this with a new collection. The setter compares against the current
        /// collection, so handing in the same instance raises nothing.
        /// </summary>
        private ObservableCollection<TripViewModel> _bookings = new ObservableCollection<TripViewModel>();
        public ObservableCollection<TripViewModel> Bookings
        {
            get => _bookings;
            set
            {
                if (Equals(this.Bookings, value))
                {
                    return;
                }
                _bookings = value;
                RaisePropertyChanged(nameof(Bookings));
            }
        }

        private TripViewModel _selectedBooking;
        public TripViewModel SelectedBooking
        {
            get => _selectedBooking;
            set
            {
                if (Equals(_selectedBooking, value))
                {
                    return;
                }
                _selectedBooking = value;
                RaisePropertyChanged(nameof(SelectedBooking));
            }
        }

        /// <summary>
        /// Starts true so the refresh indicator shows before the first load finishes.
        /// </summary>
        private bool _isRefreshing = true;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                    return;
                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Set to Empty after a load that returns no requests, and to None otherwise.
        /// </summary>
        private State _rentalRequestState;
        public State RentalRequestState
        {
            get => _rentalRequestState;
            set
            {
                if (_rentalRequestState == value)
                    return;
                _rentalRequestState = value;
                RaisePropertyChanged(nameof(RentalRequestState));
            }
        }

        public RentalRequestListPageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            LoadRequestsCommand = new Command(async () => await LoadRequestsAsync());
            SelectRequestCommand = new Command(async () => await SelectRequestAsync());
            PopImageCommand = new Command<object>(async (CarImageUrl) => await PopImageAsync(CarImageUrl.ToString()));
            // Any refresh message from a CarOwnerService reloads the list through the same
            // command, even when this page is not visible.
            MessagingCenter.Subscribe<CarOwnerService>(this, "refreshRentalRequest", (sender) =>
            {
                LoadRequestsCommand.Execute(null);
            });
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Later reloads come from LoadRequestsCommand or the refresh message, not from
            // appearing again.
            if (IsFirstLoad)
            {
                LoadRequestsCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        private async Task LoadRequestsAsync()
        {
            // Empties the shown list at once, so old requests are gone while the new ones load.
            Bookings.Clear();
            IsRefreshing = true;
            // A request that fails on the way gives what the service gives for an unreachable
            // network: the network error and no requests.
            List<RentalJobDTO> bookings;
            try
            {
                bookings = await _carOwnerService.GetAllRentalJob(CarRentalRequestStatus.Pending);
            }
            catch (Exception)
            {
                Utils.ShowNetworkError();
                bookings = new List<RentalJobDTO>();
            }
            var convertedBookings = ConvertDTOtoVM(bookings);
            Bookings = new ObservableCollection<TripViewModel>(convertedBookings);
            IsRefreshing = false;
            // Based on the converted count: zero requests, including after a failed call, shows
            // the empty state.
            RentalRequestState = convertedBookings.Count == 0 ? State.Empty : State.None;
        }

        private async Task SelectRequestAsync()
        {
            // With no selection the call does nothing.
            if (SelectedBooking == null)
                return;
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<RentalRequestDetailsPageModel>(SelectedBooking);
            IsPressEnabled = true;
            // Cleared after navigation returns, so the same request can be chosen again.
            SelectedBooking = null;
        }

        private async Task PopImageAsync(string photoUrl)
        {
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        /// <summary>
        /// Keeps the order of the service's list. An empty list gives an empty list.
        /// </summary>
        private List<TripViewModel> ConvertDTOtoVM(List<RentalJobDTO> dtos)
        {
            var convertedList = new List<TripViewModel>();
            foreach (var dto in dtos)
            {
                var convertedDTO = Utils.ConvertRentalDTOtoTripViewModel(dto);
                convertedList.Add(convertedDTO);
            }

            return convertedList;
        }

        /// <summary>
        /// Runs only when the instance is garbage-collected, so the page keeps reacting to refresh
        /// messages until then.
        /// </summary>
        ~RentalRequestListPageModel()
        {
            MessagingCenter.Unsubscribe<CarOwnerService>(this, "refreshRentalRequest");
        }
    }
}
