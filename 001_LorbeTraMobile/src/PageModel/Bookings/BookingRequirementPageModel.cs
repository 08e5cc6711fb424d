/*
 * Drives a booking step where the renter chooses self pickup or delivery for collecting and for
 * returning a car, picks delivery addresses, and sets how many 10, 50 and 100 km fuel packages to
 * buy. Init stores the rental request DTO that was passed in. Each time the view appears, the page
 * loads the rush-booking settings first, then decides whether delivery is offered at each end,
 * then loads package prices. Address choice goes out to the address list page and comes back
 * through ReverseInit, which IsSettingCollectMethodAddress routes to the right end. ContinueAsync
 * validates the choices, writes methods, locations and packages into the same DTO, and passes it
 * to the summary page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.CarModule;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.CarAvailability;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    /// <summary>
    /// Bindable state lives in the properties below. Each setter raises a change notification only
    /// when the value actually differs, so assigning the same value again does not refresh
    /// bindings.
    /// </summary>
    public class BookingRequirementPageModel : BasePageModel
    {
        /// <summary>
        /// _carService supplies the fuel package prices; _sharedService supplies the rush-booking
        /// settings.
        /// </summary>
        private readonly ICarService _carService;
        private readonly ISharedService _sharedService;

        /// <summary>
        /// The plus and minus commands adjust the three package counters and are assigned once, in
        /// the constructor.
        /// </summary>
        private ICommand _Add10KmCommand;
        public ICommand Add10KmCommand
        {
            get => _Add10KmCommand;
            set
            {
                if (Equals(_Add10KmCommand, value))
                    return;

                _Add10KmCommand = value;
                RaisePropertyChanged(nameof(Add10KmCommand));
            }
        }
        private ICommand _Minus10KmCommand;
        public ICommand Minus10KmCommand
        {
            get => _Minus10KmCommand;
            set
            {
                if (Equals(_Minus10KmCommand, value))
                    return;

                _Minus10KmCommand = value;
                RaisePropertyChanged(nameof(Minus10KmCommand));
            }
        }
        private ICommand _Add50KmCommand;
        public ICommand Add50KmCommand
        {
            get => _Add50KmCommand;
            set
            {
                if (Equals(_Add50KmCommand, value))
                    return;

                _Add50KmCommand = value;
                RaisePropertyChanged(nameof(Add50KmCommand));
            }
        }
        private ICommand _Minus50KmCommand;
        public ICommand Minus50KmCommand
        {
            get => _Minus50KmCommand;
            set
            {
                if (Equals(_Minus50KmCommand, value))
                    return;

                _Minus50KmCommand = value;
                RaisePropertyChanged(nameof(Minus50KmCommand));
            }
        }
        private ICommand _Add100KmCommand;
        public ICommand Add100KmCommand
        {
            get => _Add100KmCommand;
            set
            {
                if (Equals(_Add100KmCommand, value))
                    return;

                _Add100KmCommand = value;
                RaisePropertyChanged(nameof(Add100KmCommand));
            }
        }
        private ICommand _Minus100KmCommand;
        public ICommand Minus100KmCommand
        {
            get => _Minus100KmCommand;
            set
            {
                if (Equals(_Minus100KmCommand, value))
                    return;

                _Minus100KmCommand = value;
                RaisePropertyChanged(nameof(Minus100KmCommand));
            }
        }
        private ICommand _ContinueCommand;
        public ICommand ContinueCommand
        {
            get => _ContinueCommand;
            set
            {
                if (Equals(_ContinueCommand, value))
                    return;

                _ContinueCommand = value;
                RaisePropertyChanged(nameof(ContinueCommand));
            }
        }
        private ICommand _SelectReturnAddressCommand;
        public ICommand SelectReturnAddressCommand
        {
            get => _SelectReturnAddressCommand;
            set
            {
                if (Equals(_SelectReturnAddressCommand, value))
                    return;

                _SelectReturnAddressCommand = value;
                RaisePropertyChanged(nameof(SelectReturnAddressCommand));
            }
        }
        private ICommand _SelectPickupAddressCommand;
        public ICommand SelectPickupAddressCommand
        {
            get => _SelectPickupAddressCommand;
            set
            {
                if (Equals(_SelectPickupAddressCommand, value))
                    return;

                _SelectPickupAddressCommand = value;
                RaisePropertyChanged(nameof(SelectPickupAddressCommand));
            }
        }
        /// <summary>
        /// Both method commands take a bound parameter and set only the IsSelfReturn or
        /// IsSelfCollect flag.
        /// </summary>
        private ICommand _SelectReturnMethodCommand;
        public ICommand SelectReturnMethodCommand
        {
            get => _SelectReturnMethodCommand;
            set
            {
                if (Equals(_SelectReturnMethodCommand, value))
                    return;

                _SelectReturnMethodCommand = value;
                RaisePropertyChanged(nameof(SelectReturnMethodCommand));
            }
        }
        private ICommand _SelectCollectMethodCommand;
        public ICommand SelectCollectMethodCommand
        {
            get => _SelectCollectMethodCommand;
            set
            {
                if (Equals(_SelectCollectMethodCommand, value))
                    return;

                _SelectCollectMethodCommand = value;
                RaisePropertyChanged(nameof(SelectCollectMethodCommand));
            }
        }

        private CarPickupMethod _CollectMethod;
        public CarPickupMethod CollectMethod
        {
            get => _CollectMethod;
            set
            {
                if (_CollectMethod == value)
                    return;

                _CollectMethod = value;
                RaisePropertyChanged(nameof(CollectMethod));
            }
        }
        private CarPickupMethod _ReturnMethod;
        public CarPickupMethod ReturnMethod
        {
            get => _ReturnMethod;
            set
            {
                if (_ReturnMethod == value)
                    return;

                _ReturnMethod = value;
                RaisePropertyChanged(nameof(ReturnMethod));
            }
        }
        /// <summary>
        /// Defaults to true, so a fresh page means self pickup, and Continue needs no pickup
        /// address until the user switches to delivery.
        /// </summary>
        private bool _IsSelfCollect = true;
        public bool IsSelfCollect
        {
            get => _IsSelfCollect;
            set
            {
                if (_IsSelfCollect == value)
                    return;

                _IsSelfCollect = value;
                RaisePropertyChanged(nameof(IsSelfCollect));
            }
        }
        /// <summary>
        /// Defaults to true for the same reason, so a return address is needed only after choosing
        /// delivery.
        /// </summary>
        private bool _IsSelfReturn = true;
        public bool IsSelfReturn
        {
            get => _IsSelfReturn;
            set
            {
                if (_IsSelfReturn == value)
                    return;

                _IsSelfReturn = value;
                RaisePropertyChanged(nameof(IsSelfReturn));
            }
        }
        /// <summary>
        /// Records which end the address page is filling: true for pickup, false for return. It
        /// must be set before AddressListPageModel is pushed, because ReverseInit reads it when the
        /// chosen address comes back.
        /// </summary>
        private bool _IsSettingCollectMethodAddress;
        public bool IsSettingCollectMethodAddress
        {
            get => _IsSettingCollectMethodAddress;
            set
            {
                if (_IsSettingCollectMethodAddress == value)
                    return;

                _IsSettingCollectMethodAddress = value;
                RaisePropertyChanged(nameof(IsSettingCollectMethodAddress));
            }
        }
        /// <summary>
        /// Number of 10 km package units chosen. The minus command stops at zero and the plus
        /// command has no upper bound; the 50 and 100 km counters below follow the same rule.
        /// </summary>
        private int _Km10FuelPackage = 0;
        public int Km10FuelPackage
        {
            get => _Km10FuelPackage;
            set
            {
                if (_Km10FuelPackage == value)
                    return;

                _Km10FuelPackage = value;
                RaisePropertyChanged(nameof(Km10FuelPackage));
            }
        }
        private int _Km50FuelPackage = 0;
        public int Km50FuelPackage
        {
            get => _Km50FuelPackage;
            set
            {
                if (_Km50FuelPackage == value)
                    return;

                _Km50FuelPackage = value;
                RaisePropertyChanged(nameof(Km50FuelPackage));
            }
        }
        private int _Km100FuelPackage = 0;
        public int Km100FuelPackage
        {
            get => _Km100FuelPackage;
            set
            {
                if (_Km100FuelPackage == value)
                    return;

                _Km100FuelPackage = value;
                RaisePropertyChanged(nameof(Km100FuelPackage));
            }
        }

        /// <summary>
        /// Ids of the chosen addresses. 0 means none is chosen yet, and ContinueAsync treats any
        /// value at or below 0 as missing. An address whose Id is null also lands here as 0, so it
        /// cannot satisfy a delivery.
        /// </summary>
        int PickupAddressLocationId = 0;
        int ReturnAddressLocationId = 0;
        /// <summary>
        /// Full chosen addresses, which ContinueAsync copies into LocationDTOs. ReverseInit sets
        /// each one together with its id, so a positive id means the matching location is non-null.
        /// </summary>
        private AddressViewModel _pickupLocation;
        private AddressViewModel _returnLocation;

        /// <summary>
        /// Shows a prompt until an address is chosen; ReturnAddress starts with the same prompt.
        /// </summary>
        private string _PickupAddress = AppResources.SelectADeliveryAddress;
        public string PickupAddress
        {
            get => _PickupAddress;
            set
            {
                if (_PickupAddress == value)
                    return;

                _PickupAddress = value;
                RaisePropertyChanged(nameof(PickupAddress));
            }
        }
        private string _ReturnAddress = AppResources.SelectADeliveryAddress;
        public string ReturnAddress
        {
            get => _ReturnAddress;
            set
            {
                if (_ReturnAddress == value)
                    return;

                _ReturnAddress = value;
                RaisePropertyChanged(nameof(ReturnAddress));
            }
        }

        /// <summary>
        /// Raw setting text. The delivery checks parse it as a number of hours, and when it does
        /// not parse the rush rule is skipped.
        /// </summary>
        private string _RushBookingHour;
        public string RushBookingHour
        {
            get => _RushBookingHour;
            set
            {
                if (_RushBookingHour == value)
                    return;

                _RushBookingHour = value;
                RaisePropertyChanged(nameof(RushBookingHour));
            }
        }

        /// <summary>
        /// Raw commission rate text. GetRushBookingSetting writes the parsed decimal to the DTO
        /// separately.
        /// </summary>
        private string _RushBookingCommissionRate;
        public string RushBookingCommissionRate
        {
            get => _RushBookingCommissionRate;
            set
            {
                if (_RushBookingCommissionRate == value)
                    return;

                _RushBookingCommissionRate = value;
                RaisePropertyChanged(nameof(RushBookingCommissionRate));
            }
        }

        /// <summary>
        /// Per-kilometre price: the package price divided by its kilometres, then rounded.
        /// </summary>
        private decimal _KM10Price;
        public decimal KM10Price
        {
            get => _KM10Price;
            set
            {
                if (_KM10Price == value)
                    return;

                _KM10Price = value;
                RaisePropertyChanged(nameof(KM10Price));
            }
        }

        private decimal _KM50Price;
        public decimal KM50Price
        {
            get => _KM50Price;
            set
            {
                if (_KM50Price == value)
                    return;

                _KM50Price = value;
                RaisePropertyChanged(nameof(KM50Price));
            }
        }

        private decimal _KM100Price;
        public decimal KM100Price
        {
            get => _KM100Price;
            set
            {
                if (_KM100Price == value)
                    return;

                _KM100Price = value;
                RaisePropertyChanged(nameof(KM100Price));
            }
        }

        /// <summary>
        /// Display text for the whole package price, prefixed with RM.
        /// </summary>
        private string _KM10Total;
        public string KM10Total
        {
            get => _KM10Total;
            set
            {
                if (_KM10Total == value)
                    return;

                _KM10Total = value;
                RaisePropertyChanged(nameof(KM10Total));
            }
        }

        private string _KM50Total;
        public string KM50Total
        {
            get => _KM50Total;
            set
            {
                if (_KM50Total == value)
                    return;

                _KM50Total = value;
                RaisePropertyChanged(nameof(KM50Total));
            }
        }

        private string _KM100Total;
        public string KM100Total
        {
            get => _KM100Total;
            set
            {
                if (_KM100Total == value)
                    return;

                _KM100Total = value;
                RaisePropertyChanged(nameof(KM100Total));
            }
        }

        /// <summary>
        /// The rental request being built. It arrives through Init and is handed on to the summary
        /// page. Most methods dereference it, so Init must receive an AddCarRentalRequestDTO before
        /// the view appears.
        /// </summary>
        private AddCarRentalRequestDTO _dto;
        /// <summary>
        /// Both delivery flags start true, and the check methods overwrite them on every
        /// appearance.
        /// </summary>
        private bool _IsPickupDeliveryEnabled = true;
        public bool IsPickupDeliveryEnabled
        {
            get => _IsPickupDeliveryEnabled;
            set
            {
                if (_IsPickupDeliveryEnabled == value)
                    return;

                _IsPickupDeliveryEnabled = value;
                RaisePropertyChanged(nameof(IsPickupDeliveryEnabled));
            }
        }

        private bool _IsReturnDeliveryEnabled = true;
        public bool IsReturnDeliveryEnabled
        {
            get => _IsReturnDeliveryEnabled;
            set
            {
                if (_IsReturnDeliveryEnabled == value)
                    return;

                _IsReturnDeliveryEnabled = value;
                RaisePropertyChanged(nameof(IsReturnDeliveryEnabled));
            }
        }

        public BookingRequirementPageModel(ICarService carService, ISharedService sharedService)
        {
            _carService = carService;
            _sharedService = sharedService;
            // Each plus command raises its counter by one unit. The matching minus command lowers
            // it but never below zero.
            Add10KmCommand = new Command(() =>
            {
                Km10FuelPackage++;
            });

            Minus10KmCommand = new Command(() =>
            {
                if (Km10FuelPackage != 0)
                {
                    Km10FuelPackage--;
                }
            });

            Add50KmCommand = new Command(() =>
            {
                Km50FuelPackage++;
            });

            Minus50KmCommand = new Command(() =>
            {
                if (Km50FuelPackage != 0)
                {
                    Km50FuelPackage--;
                }
            });

            Add100KmCommand = new Command(() =>
            {
                Km100FuelPackage++;
            });

            Minus100KmCommand = new Command(() =>
            {
                if (Km100FuelPackage != 0)
                {
                    Km100FuelPackage--;
                }
            });

            // These three commands wrap async methods that the Command does not await. A second
            // tap is blocked instead by the IsPressEnabled guard inside each method.
            ContinueCommand = new Command(async () => await ContinueAsync());
            SelectReturnAddressCommand = new Command(async () => await SelectReturnAddressAsync());
            SelectPickupAddressCommand = new Command(async () => await SelectPickupAddressAsync());
            // The parameter is compared by its string form. Exactly "self" selects self return and
            // any other value selects delivery. A null parameter would make ToString throw.
            SelectReturnMethodCommand = new Command((method) =>
            {
                IsSelfReturn = method.ToString() == "self";
            });
            SelectCollectMethodCommand = new Command((method) =>
            {
                IsSelfCollect = method.ToString() == "self";
            });
        }

        /// <summary>
        /// Only an AddCarRentalRequestDTO is kept; any other initData leaves _dto unchanged.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is AddCarRentalRequestDTO dto)
            {
                _dto = dto;
            }
        }

        List<VehicleFuelPackageDTO> VehicleFuelPackages = new List<VehicleFuelPackageDTO>();
        List<SettingDTO> RushBookingSettings = new List<SettingDTO>();

        /// <summary>
        /// Overrides the appearing handler as async void, so nothing awaits it. The steps still run
        /// in order because each one awaits the step before it.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Settings load first because the delivery checks below read RushBookingHour. The list
            // is fetched again only while it is empty, so an empty response causes another request
            // on the next appearance.
            if (RushBookingSettings.Count == 0)
            {
                await GetRushBookingSetting();
            }
            // Both checks run on every appearance, so the delivery flags follow the current clock
            // each time the page is shown.
            CheckPickupDeliveryOptionEnabled();
            CheckReturnDeliveryOptionEnabled();

            if (VehicleFuelPackages.Count == 0)
            {
                await GetFuelPackagePrice();
            }
        }

        /// <summary>
        /// Decides whether delivery is offered at pickup. For example, if the host opens at 08:00
        /// and the local start is 08:30, the gap is 30 minutes, which is below 60. The host is not
        /// open all day, so delivery is switched off and the remaining rules are skipped.
        /// </summary>
        private void CheckPickupDeliveryOptionEnabled()
        {
            // A host window of 00:00 to 23:59 counts as open all day and skips the
            // near-opening-time rule.
            bool hostTimeFromIsZero = _dto.HostAvailableTimeFrom.TimeOfDay.Equals(new TimeSpan(0, 0, 0));
            bool hostTimeToIsClosedInMorning = _dto.HostAvailableTimeTo.TimeOfDay.Equals(new TimeSpan(23, 59, 0));
            var hostIs24Hours = hostTimeFromIsZero && hostTimeToIsClosedInMorning;
            // StartTime is read as UTC and converted to local time before it is compared with the
            // host opening time. Only the time of day is compared, so the date plays no part.
            var hostTimeFrom = _dto.HostAvailableTimeFrom.TimeOfDay.Subtract(DateTime.SpecifyKind(_dto.StartTime, DateTimeKind.Utc).ToLocalTime().TimeOfDay);
            if (Math.Abs(hostTimeFrom.TotalMinutes) < 60 && !hostIs24Hours)
            {
                IsPickupDeliveryEnabled = false;
                return;
            }
            // Minutes until start decide the outcome. At 60 or less, delivery is off. Strictly
            // between 60 and 120, it follows the car's self-deliver flag. At 120 or more, the
            // time-of-day rule applies, so exactly 120 falls in the last branch.
            var minuteGap = _dto.StartTime.Subtract(DateTime.UtcNow).TotalMinutes;
            if (minuteGap <= 60)
            {
                IsPickupDeliveryEnabled = false;
            }
            else if (minuteGap < 120 && minuteGap > 60)
            {
                IsPickupDeliveryEnabled = _dto.IsCarSelfDeliverOptionEnabled;
            }
            else
            {
                // A local start before 09:00 or after 21:00 (540 and 1260 minutes) follows the
                // self-deliver flag. For example, 22:00 is 1320 minutes, so the flag decides,
                // while 10:00 gives true.
                if (_dto.StartTime.ToLocalTime().TimeOfDay.TotalMinutes < (9 * 60) || _dto.StartTime.ToLocalTime().TimeOfDay.TotalMinutes > (21 * 60))
                {
                    IsPickupDeliveryEnabled = _dto.IsCarSelfDeliverOptionEnabled;
                }
                else
                {
                    IsPickupDeliveryEnabled = true;
                }
            }

            // The rush rule runs last and can override any earlier result. With RushBookingHour
            // "3" and the start 2.5 hours away, 2.5 < 3, so delivery is switched off.
            if (double.TryParse(RushBookingHour, out double rushHour))
            {
                var time = DateTime.UtcNow;
                if ((_dto.StartTime - time).TotalHours < rushHour)
                {
                    IsPickupDeliveryEnabled = false;
                }
            }
        }

        /// <summary>
        /// Mirrors the pickup check for the return end. It compares the host closing time with the
        /// local EndTime and measures the gap until EndTime.
        /// </summary>
        private void CheckReturnDeliveryOptionEnabled()
        {
            bool hostTimeFromIsZero = _dto.HostAvailableTimeFrom.TimeOfDay.Equals(new TimeSpan(0, 0, 0));
            bool hostTimeToIsClosedInMorning = _dto.HostAvailableTimeTo.TimeOfDay.Equals(new TimeSpan(23, 59, 0));
            var hostIs24Hours = hostTimeFromIsZero && hostTimeToIsClosedInMorning;
            var hostTimeFrom = _dto.HostAvailableTimeTo.TimeOfDay.Subtract(DateTime.SpecifyKind(_dto.EndTime, DateTimeKind.Utc).ToLocalTime().TimeOfDay);
            if (Math.Abs(hostTimeFrom.TotalMinutes) < 60 && !hostIs24Hours)
            {
                IsReturnDeliveryEnabled = false;
                return;
            }
            var minuteGap = _dto.EndTime.Subtract(DateTime.UtcNow).TotalMinutes;
            if (minuteGap <= 60)
            {
                IsReturnDeliveryEnabled = false;
            }
            else if (minuteGap < 120 && minuteGap > 60)
            {
                IsReturnDeliveryEnabled = _dto.IsCarSelfDeliverOptionEnabled;
            }
            else
            {
                if (_dto.EndTime.ToLocalTime().TimeOfDay.TotalMinutes < (9 * 60) || _dto.EndTime.ToLocalTime().TimeOfDay.TotalMinutes > (21 * 60))
                {
                    IsReturnDeliveryEnabled = _dto.IsCarSelfDeliverOptionEnabled;
                }
                else
                {
                    IsReturnDeliveryEnabled = true;
                }
            }

            if (double.TryParse(RushBookingHour, out double rushHour))
            {
                var time = DateTime.UtcNow;
                if ((_dto.StartTime - time).TotalHours < rushHour)
                {
                    IsReturnDeliveryEnabled = false;
                }
            }
        }

        /// <summary>
        /// Replaces the cached list with the service result, then takes the first entry for each of
        /// 10, 50 and 100 km. A missing entry leaves that size's price and total at their previous
        /// values.
        /// </summary>
        private async Task GetFuelPackagePrice()
        {
            VehicleFuelPackages.Clear();
            VehicleFuelPackages = await _carService.GetVehicleFuelPackage();

            var km10Price = VehicleFuelPackages.FirstOrDefault(p => p.Kilometer == 10)?.Price;
            var km50Price = VehicleFuelPackages.FirstOrDefault(p => p.Kilometer == 50)?.Price;
            var km100Price = VehicleFuelPackages.FirstOrDefault(p => p.Kilometer == 100)?.Price;

            if (km10Price.HasValue)
            {
                // For example, a 10 km package priced 25 sets KM10Price from 25 / 10 = 2.5, and
                // KM10Total becomes "RM " followed by the rounded 25.
                KM10Price = Utils.RoundingPriceAmount(km10Price.Value / 10);
                KM10Total = string.Format("RM {0}", Utils.RoundingPriceAmount(km10Price.Value));
            }

            if (km50Price.HasValue)
            {
                KM50Price = Utils.RoundingPriceAmount(km50Price.Value / 50);
                KM50Total = string.Format("RM {0}", Utils.RoundingPriceAmount(km50Price.Value));
            }

            if (km100Price.HasValue)
            {
                KM100Price = Utils.RoundingPriceAmount(km100Price.Value / 100);
                KM100Total = string.Format("RM {0}", Utils.RoundingPriceAmount(km100Price.Value));
            }
        }

        /// <summary>
        /// Reads the RushBookingTime and RushCommissionRate entries. A missing key leaves the
        /// related property and DTO field untouched.
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            RushBookingSettings.Clear();
            RushBookingSettings = await _sharedService.GetRushBookingSetting();

            var rushBookingHour = RushBookingSettings.FirstOrDefault(x => x.Key == "RushBookingTime")?.Value;
            var rushBookingCommissionRate = RushBookingSettings.FirstOrDefault(x => x.Key == "RushCommissionRate")?.Value;

            if (rushBookingHour != null)
            {
                RushBookingHour = rushBookingHour;
                if (double.TryParse(rushBookingHour, out double rushHour))
                {
                    // StartTime is treated as UTC here. The hour value must also parse as an int.
                    // With "3" and the start 2 hours away, 120 < 180 minutes, so the booking is
                    // marked as rush. A fractional value like "1.5" passes the double parse but
                    // fails the int parse, so nothing is set.
                    var time = _dto.StartTime - DateTime.Now.ToUniversalTime();
                    if (int.TryParse(RushBookingHour, out int hour))
                    {
                        var rushTimes = TimeSpan.FromMinutes(hour * 60);
                        if (time.TotalMinutes < rushTimes.TotalMinutes)
                        {
                            // This method only ever sets the flag to true and never clears it.
                            _dto.IsRushBooking = true;
                        }
                    }
                }
            }

            if (rushBookingCommissionRate != null)
            {
                RushBookingCommissionRate = rushBookingCommissionRate;
                // An unparsable rate is still shown through RushBookingCommissionRate but is not
                // written to the DTO.
                if (decimal.TryParse(rushBookingCommissionRate, out decimal rate))
                {
                    _dto.RushCommissionRate = rate;
                }
            }
        }

        /// <summary>
        /// IsPressEnabled blocks a second tap while the address page is open, and the flag is
        /// restored once the push completes.
        /// </summary>
        private async Task SelectPickupAddressAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            // Marks the pickup end before navigating, so ReverseInit stores the returned address
            // as the pickup address.
            IsSettingCollectMethodAddress = true;
            await CoreMethods.PushPageModel<AddressListPageModel>(false, false, true);

            IsPressEnabled = true;
        }

        private async Task SelectReturnAddressAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            // Marks the return end, so the returned address fills the return slot instead.
            IsSettingCollectMethodAddress = false;
            await CoreMethods.PushPageModel<AddressListPageModel>(false, false, true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Runs the checks in order: pickup address first, then return address. At the first
        /// missing one an alert shows, the button is re-enabled and nothing further is written.
        /// PickupMethod is already on the DTO by the time the return check can fail.
        /// </summary>
        private async Task ContinueAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;

            _dto.PickupMethod = IsSelfCollect ? CarPickupMethod.SelfPickup : CarPickupMethod.Delivery;
            if (_dto.PickupMethod == CarPickupMethod.Delivery)
            {
                if (PickupAddressLocationId <= 0)
                {
                    Utils.ShowAlert($"Alert", AppResources.PickupAddressRequired);
                    IsPressEnabled = true;
                    return;
                }
            }

            _dto.ReturnMethod = IsSelfReturn ? CarPickupMethod.SelfPickup : CarPickupMethod.Delivery;
            if (_dto.ReturnMethod == CarPickupMethod.Delivery)
            {
                if (ReturnAddressLocationId <= 0)
                {
                    Utils.ShowAlert("Alert", AppResources.ReturnAddressRequired);
                    IsPressEnabled = true;
                    return;
                }
            }

            // Reached for a delivery end only after its id was found positive. ReverseInit sets
            // that id together with the location, so the location fields are present.
            if (_dto.ReturnMethod == CarPickupMethod.Delivery)
            {
                var customerLocation = new LocationDTO();
                customerLocation.Id = _returnLocation.Id.GetValueOrDefault();
                customerLocation.Address = _returnLocation.FullAddress;
                customerLocation.Latitude = _returnLocation.Latitude;
                customerLocation.Longitude = _returnLocation.Longitude;

                _dto.CustomerReturnCarLocationId = customerLocation.Id;
                _dto.CustomerReturnCarLocation = customerLocation;
            }

            if (_dto.PickupMethod == CarPickupMethod.Delivery)
            {
                // The pickup delivery address is stored on the DTO as the customer's receive
                // location.
                var hostLocation = new LocationDTO();
                hostLocation.Id = _pickupLocation.Id.GetValueOrDefault();
                hostLocation.Address = _pickupLocation.FullAddress;
                hostLocation.Latitude = _pickupLocation.Latitude;
                hostLocation.Longitude = _pickupLocation.Longitude;
                _dto.CustomerReceiveCarLocationId = hostLocation.Id;
                _dto.CustomerReceiveCarLocation = hostLocation;
            }

            // Clearing first stops a second Continue from appending duplicates. All three sizes
            // are always added, even with zero units, and a size missing from the price list is
            // sent with price 0.
            _dto.VechiclePackages.Clear();
            _dto.VechiclePackages.Add(
                new VehicleFuelPackageDTO()
                {
                    Kilometer = 10,
                    Unit = Km10FuelPackage,
                    Price = VehicleFuelPackages.FirstOrDefault(x => x.Kilometer == 10)?.Price ?? 0
                });
            _dto.VechiclePackages.Add(new VehicleFuelPackageDTO()
            {
                Kilometer = 50,
                Unit = Km50FuelPackage,
                Price = VehicleFuelPackages.FirstOrDefault(x => x.Kilometer == 50)?.Price ?? 0
            });
            _dto.VechiclePackages.Add(new VehicleFuelPackageDTO()
            {
                Kilometer = 100,
                Unit = Km100FuelPackage,
                Price = VehicleFuelPackages.FirstOrDefault(x => x.Kilometer == 100)?.Price ?? 0
            });

            // The same DTO instance is passed on, so later pages see every field set here.
            await CoreMethods.PushPageModel<BookingSummaryPageModel>(_dto, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Receives the address picked on the address list page. An address with an empty
        /// FullAddress is ignored, which keeps the earlier choice.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            if (returnedData is AddressViewModel data)
            {
                if (!string.IsNullOrEmpty(data.FullAddress))
                {
                    // The flag set by whichever Select address method opened the page decides
                    // which end this address fills.
                    if (IsSettingCollectMethodAddress)
                    {
                        _pickupLocation = data;
                        PickupAddress = data.FullAddress;
                        PickupAddressLocationId = data.Id.GetValueOrDefault();
                    }
                    else
                    {
                        _returnLocation = data;
                        ReturnAddress = data.FullAddress;
                        ReturnAddressLocationId = data.Id.GetValueOrDefault();
                    }
                }
            }
        }
    }
}
