/*
 * Lists the time ranges already booked for one car. Init takes the car id as a boxed int. On the
 * first appearance the page runs GetAllUnvailableTimeCommand, which asks
 * ICarService.GetCarBookedTime for that id. Each BookedTimeDTO becomes a TimeViewModel holding its
 * start and end times, and IsEmpty is set when nothing comes back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.ViewModel.Bookings;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class UnavailableTimeSlotPageModel : BasePageModel
    {
        /// <summary>
        /// Backing collection for UnavailableTime. The load method clears it and fills the same
        /// instance rather than replacing it.
        /// </summary>
        ObservableCollection<TimeViewModel> _unavailableTime = new ObservableCollection<TimeViewModel>();

        private readonly ICarService _carService;

        private ICommand _getAllUnvailableTimeCommand;
        public ICommand GetAllUnvailableTimeCommand
        {
            get => _getAllUnvailableTimeCommand;
            set
            {
                if (Equals(_getAllUnvailableTimeCommand, value))
                {
                    return;
                }

                _getAllUnvailableTimeCommand = value;
                RaisePropertyChanged(nameof(GetAllUnvailableTimeCommand));
            }
        }

        private int _carId;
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
                RaisePropertyChanged(nameof(CarId));
            }
        }

        private bool _isEmpty;
        public bool IsEmpty
        {
            get => _isEmpty;
            set
            {
                if (_isEmpty == value)
                {
                    return;
                }

                _isEmpty = value;
                RaisePropertyChanged(nameof(IsEmpty));
            }
        }

        public ObservableCollection<TimeViewModel> UnavailableTime
        {
            get => _unavailableTime;
            set
            {
                if (Equals(UnavailableTime, value))
                {
                    return;
                }

                _unavailableTime = value;
                RaisePropertyChanged(nameof(UnavailableTime));
            }
        }

        public UnavailableTimeSlotPageModel(ICarService carService)
        {
            _carService = carService;

            GetAllUnvailableTimeCommand = new Command(async () => await GetAllUnavailbaleTimeAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Only a boxed int is accepted. Any other init data leaves CarId at its default of 0,
            // and that value is what gets queried.
            if(initData is int)
            {
                var carId = (int)initData;
                CarId = carId;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                // Execute starts the async load without awaiting it, so IsFirstLoad is cleared
                // before the fetch finishes.
                GetAllUnvailableTimeCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        private async Task GetAllUnavailbaleTimeAsync()
        {
            // Clearing and refilling the same ObservableCollection updates the bound view through
            // collection change events, with no property change needed.
            UnavailableTime.Clear();

            List<BookedTimeDTO> list = await _carService.GetCarBookedTime(CarId);

            // A null result from the service is handled the same way as an empty list: nothing is
            // added.
            if (list != null)
            {
                foreach (var item in list)
                {
                    TimeViewModel unbookedTime = new TimeViewModel();
                    unbookedTime.TimeFrom = item.StartDateTime;
                    unbookedTime.TimeTo = item.EndDateTime;
                    UnavailableTime.Add(unbookedTime);
                }
            }

            // Zero items, whether from a null or an empty result, sets IsEmpty to true. This
            // method never sets it back to false.
            if(UnavailableTime == null || UnavailableTime.Count == 0)
            {
                IsEmpty = true;
            }
        }
    }
}
