/*
 * Drives the owner's screen for managing one car. Init takes a CarViewModel, copies its price,
 * rent status and booking flags into bindable properties, moves the two custom switches to match,
 * and loads the rush-booking settings that the rush info alert shows. The navigation, listing and
 * removal handlers guard on IsPressEnabled: they clear it while their awaited work runs and set it
 * again afterwards, so extra taps are ignored. Toggling rush-hour or daily booking sends both
 * flags to the car owner service in one DTO. The local flag and the switch animation change only
 * after the service reports success. A new rental price returned from the pricing page comes back
 * through ReverseInit and is written into both this model and the shared CarViewModel.
 */
using System;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using Xamarin.Forms;
using LorbeTra.Mobile.DTO.CarOwner;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.CarAvailability;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Page.OwnerCars;
using LorbeTra.Mobile.Page.PopupPages;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    /// <summary>
    /// Init must run with a CarViewModel before most commands fire, because their handlers read
    /// CarVm.Id or pass CarVm on.
    /// </summary>
    public class OwnerEditListingPageModel : BasePageModel
    {
        /// <summary>
        /// Performs the car-level updates: rent status, booking settings, removal and availability
        /// lookup.
        /// </summary>
        readonly ICarOwnerService _carOwnerService;
        /// <summary>
        /// Used only to fetch the rush-booking settings list.
        /// </summary>
        readonly ISharedService _sharedService;

        ICommand _listOrUnlistCarCommand;
        ICommand _viewCarDetailsCommand;
        ICommand _goAvailabilityCommand;
        ICommand _goBlockCommand;
        ICommand _goPricingCommand;
        ICommand _removeCarCommand;
        ICommand _rushHourCommand;
        ICommand _dailyBookingCommand;
        ICommand _dailyCommand;
        ICommand _rushCommand;
        /// <summary>
        /// Backs IsListed, which is true only when the car's rent status is AvailableToRent; every
        /// other status shows as unlisted.
        /// </summary>
        bool _isListed;
        CarViewModel _carVm;
        decimal? _rentalPrice;
        bool _isRushHour;
        bool _isDailyBooking;
        /// <summary>
        /// Both rush strings stay null until GetRushBookingSetting completes, and RushAsync
        /// concatenates them into its alert text.
        /// </summary>
        string _rushBookingHour;
        string _rushBookingCommissionRate;

        /// <summary>
        /// Command does not await the async lambda it wraps, so each tap returns at once.
        /// Overlapping taps are stopped only by the IsPressEnabled guard in the handlers that have
        /// one.
        /// </summary>
        public OwnerEditListingPageModel(ICarOwnerService carOwnerService, ISharedService sharedService)
        {
            _carOwnerService = carOwnerService;
            _sharedService = sharedService;

            ListOrUnlistCarCommand = new Command(async() => await ListOrUnlistCarAsync());
            ViewCarDetailsCommand = new Command(async() => await ViewCarDetailsAsync());
            GoAvailabilityCommand = new Command(async() => await GoAvailabilityAsync());
            GoBlockCommand = new Command(async() => await GoBlockAsync());
            GoPricingCommand = new Command(async() => await GoPricingAsync());
            RemoveCarCommand = new Command(async() => await RemoveCarAsync());
            RushHourCommand = new Command(async() => await RushHourAsync());
            DailyBookingCommand = new Command(async() => await DailyBookingAsync());
            DailyCommand = new Command(async() => await DailyAsync());
            RushCommand = new Command(async() => await RushAsync());
        }

        /// <summary>
        /// Passes the whole CarVm to the pricing page. A changed price is expected back as a
        /// decimal through ReverseInit rather than from this call.
        /// </summary>
        async Task GoPricingAsync()
        {
            if (IsPressEnabled is false)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<CarRentalPricePageModel>(CarVm, false, true);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Each command setter returns early on an equal value, so rebinding the same command
        /// raises no change notification.
        /// </summary>
        public ICommand ListOrUnlistCarCommand
        {
            get => _listOrUnlistCarCommand;
            set
            {
                if (Equals(_listOrUnlistCarCommand, value))
                    return;

                _listOrUnlistCarCommand = value;
                RaisePropertyChanged(nameof(ListOrUnlistCarCommand));
            }
        }

        public ICommand ViewCarDetailsCommand
        {
            get => _viewCarDetailsCommand;
            set
            {
                if (Equals(_viewCarDetailsCommand, value))
                    return;

                _viewCarDetailsCommand = value;
                RaisePropertyChanged(nameof(ViewCarDetailsCommand));
            }
        }

        public ICommand GoAvailabilityCommand
        {
            get => _goAvailabilityCommand;
            set
            {
                if (Equals(_goAvailabilityCommand, value))
                    return;

                _goAvailabilityCommand = value;
                RaisePropertyChanged(nameof(GoAvailabilityCommand));
            }
        }

        public ICommand GoBlockCommand
        {
            get => _goBlockCommand;
            set
            {
                if (Equals(_goBlockCommand, value))
                    return;

                _goBlockCommand = value;
                RaisePropertyChanged(nameof(GoBlockCommand));
            }
        }

        public ICommand GoPricingCommand
        {
            get => _goPricingCommand;
            set
            {
                if (Equals(_goPricingCommand, value))
                    return;

                _goPricingCommand = value;
                RaisePropertyChanged(nameof(GoPricingCommand));
            }
        }

        public ICommand RemoveCarCommand
        {
            get => _removeCarCommand;
            set
            {
                if (Equals(_removeCarCommand, value))
                    return;
            
                _removeCarCommand = value;
                RaisePropertyChanged(nameof(RemoveCarCommand));
            }
        }
        
        public ICommand RushHourCommand
        {
            get => _rushHourCommand;
            set
            {
                if (Equals(_rushHourCommand, value))
                    return;
            
                _rushHourCommand = value;
                RaisePropertyChanged(nameof(RushHourCommand));
            }
        }
        
        public ICommand DailyBookingCommand
        {
            get => _dailyBookingCommand;
            set
            {
                if (Equals(_dailyBookingCommand, value))
                    return;
            
                _dailyBookingCommand = value;
                RaisePropertyChanged(nameof(DailyBookingCommand));
            }
        }

        public ICommand DailyCommand
        {
            get => _dailyCommand;
            set
            {
                if (Equals(_dailyCommand, value))
                    return;
            
                _dailyCommand = value;
                RaisePropertyChanged(nameof(DailyCommand));
            }
        }

        public ICommand RushCommand
        {
            get => _rushCommand;
            set
            {
                if (Equals(_rushCommand, value))
                    return;
            
                _rushCommand = value;
                RaisePropertyChanged(nameof(RushCommand));
            }
        }

        /// <summary>
        /// Changed only by Init and by a successful call in ListOrUnlistCarAsync, so it tracks the
        /// last status the service accepted.
        /// </summary>
        public bool IsListed
        {
            get => _isListed;
            set
            {
                if (_isListed == value)
                    return;

                _isListed = value;
                RaisePropertyChanged(nameof(IsListed));
            }
        }

        public CarViewModel CarVm
        {
            get => _carVm;
            set
            {
                if (Equals(_carVm, value))
                    return;

                _carVm = value;
                RaisePropertyChanged(nameof(CarVm));
            }
        }

        /// <summary>
        /// Nullable.Equals treats two nulls as equal, so setting null over null raises nothing.
        /// </summary>
        public decimal? RentalPrice
        {
            get => _rentalPrice;
            set
            {
                if (Nullable.Equals(RentalPrice, value))
                    return;

                _rentalPrice = value;
                RaisePropertyChanged(nameof(RentalPrice));
            }
        }
        
        public bool IsRushHour
        {
            get => _isRushHour;
            set
            {
                if (_isRushHour == value)
                    return;

                _isRushHour = value;
                RaisePropertyChanged(nameof(IsRushHour));
            }
        }
        
        public bool IsDailyBooking
        {
            get => _isDailyBooking;
            set
            {
                if (_isDailyBooking == value)
                    return;

                _isDailyBooking = value;
                RaisePropertyChanged(nameof(IsDailyBooking));
            }
        }
        
        /// <summary>
        /// Uses an ordinal comparison, so values that differ only in case still count as a change
        /// and raise a notification.
        /// </summary>
        public string RushBookingHour
        {
            get => _rushBookingHour;
            set
            {
                if (string.Equals(_rushBookingHour, value, StringComparison.Ordinal))
                    return;

                _rushBookingHour = value;
                RaisePropertyChanged(nameof(RushBookingHour));
            }
        }
        
        public string RushBookingCommissionRate
        {
            get => _rushBookingCommissionRate;
            set
            {
                if (string.Equals(_rushBookingCommissionRate, value, StringComparison.Ordinal))
                    return;

                _rushBookingCommissionRate = value;
                RaisePropertyChanged(nameof(RushBookingCommissionRate));
            }
        }
        /// <summary>
        /// Starts empty, so the first Init always triggers a fetch. GetRushBookingSetting replaces
        /// it with the list the service returns.
        /// </summary>
        private List<SettingDTO> RushBookingSettings = new List<SettingDTO>();
        /// <summary>
        /// Any initData that is not a CarViewModel leaves every property at its default.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is CarViewModel carVm)
            {
                CarVm = carVm;
                RentalPrice = CarVm.RentalPrice;
                IsListed = CarVm.RentStatus == CarRentStatus.AvailableToRent;
                // The flags must be set before the two Check calls below, because those calls read
                // IsRushHour and IsDailyBooking to decide which way to animate.
                IsRushHour = CarVm.IsRushHourBooking;
                IsDailyBooking = CarVm.IsDaily;
                // These calls and the settings fetch are not awaited, because Init is synchronous.
                // The animations and the fetch go on after Init has returned.
                CheckRushHourSettingAsync();
                CheckDailyBookingSettingAsync();
                // Fetches only while the list is empty. A later Init on the same instance reuses
                // the values already loaded.
                if (RushBookingSettings.Count == 0)
                    GetRushBookingSetting();
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
        }

        /// <summary>
        /// Looks up each setting by its exact key. If a key is missing, FirstOrDefault returns null
        /// and the ?. leaves the property null.
        /// </summary>
        private async Task GetRushBookingSetting()
        {
            RushBookingSettings.Clear();
            RushBookingSettings = await _sharedService.GetRushBookingSetting();
            RushBookingHour = RushBookingSettings.FirstOrDefault(x => x.Key == "RushBookingTime")?.Value;
            RushBookingCommissionRate = RushBookingSettings.FirstOrDefault(x => x.Key == "RushCommissionRate")?.Value;
        }

        /// <summary>
        /// Moves the daily switch to the current flag without calling the service. When on, the
        /// logo rotates to 180 degrees over 150 ms and the circle slides to x=20 over 180 ms. When
        /// off, the logo rotates to -180 and the circle returns to x=0.
        /// </summary>
        private async Task CheckDailyBookingSettingAsync()
        {
            try
            {
                if (IsDailyBooking)
                {
                    var page = CurrentPage as OwnerEditListingPage;
                    await page._switchLogoDailyBooking.RotateTo(180, 150);
                    await page._switchCircleDailyBooking.TranslateTo(20, 0, 180);
                }
                else
                {
                    var page = CurrentPage as OwnerEditListingPage;
                    await page._switchLogoDailyBooking.RotateTo(-180, 150);
                    await page._switchCircleDailyBooking.TranslateTo(0, 0, 180);
                }
            }
            catch (Exception)
            {
                
            }
        }
        
        /// <summary>
        /// Same visual sync as the daily switch, applied to the rush-hour switch elements with the
        /// same angles, offsets and durations.
        /// </summary>
        private async Task CheckRushHourSettingAsync()
        {
            try
            {
                if (IsRushHour)
                {
                    var page = CurrentPage as OwnerEditListingPage;
                    await page._switchLogoRushHour.RotateTo(180, 150);
                    await page._switchCircleRushHour.TranslateTo(20, 0, 180);
                }
                else
                {
                    var page = CurrentPage as OwnerEditListingPage;
                    await page._switchLogoRushHour.RotateTo(-180, 150);
                    await page._switchCircleRushHour.TranslateTo(0, 0, 180);
                }
            }
            catch (Exception)
            {
                
            }
        }
        
        /// <summary>
        /// Both branches send the inverted rush flag together with the unchanged daily flag,
        /// because the service sets both in one DTO. For example, with rush off and daily on, the
        /// call sends IsRushHourBooking=true and IsDaily=true, and success then animates the switch
        /// on.
        /// </summary>
        private async Task RushHourAsync()
        {
            try
            {
                if (IsRushHour == false)
                {
                    var dto = new UpdateCarBookingHourSettingDTO();
                    dto.CarId = CarVm.Id;
                    dto.IsRushHourBooking = !IsRushHour;
                    dto.IsDaily = IsDailyBooking;
                    var result = await _carOwnerService.UpdateCarBookingSetting(dto);
                    // If the service returns false, the flag and the switch stay as they were, and
                    // the user sees nothing.
                    if (result)
                    {
                        var page = CurrentPage as OwnerEditListingPage;
                        await page._switchLogoRushHour.RotateTo(180, 150);
                        await page._switchCircleRushHour.TranslateTo(20, 0, 180);
                        // The flag is set only after both animations finish, so bindings on
                        // IsRushHour update after the switch has moved.
                        IsRushHour = true;
                    }
                }
                else
                {
                    var dto = new UpdateCarBookingHourSettingDTO();
                    dto.CarId = CarVm.Id;
                    dto.IsRushHourBooking = !IsRushHour;
                    dto.IsDaily = IsDailyBooking;
                    var result = await _carOwnerService.UpdateCarBookingSetting(dto);
                    if (result)
                    {
                        var page = CurrentPage as OwnerEditListingPage;
                        await page._switchLogoRushHour.RotateTo(-180, 150);
                        await page._switchCircleRushHour.TranslateTo(0, 0, 180);
                        IsRushHour = false;
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Builds the text from the loaded settings. If the fetch has not finished, the hour and
        /// rate concatenate as empty text.
        /// </summary>
        private async Task RushAsync()
        {
            await Application.Current.MainPage.DisplayAlert(AppResources.RushAlertHeader, "RUSH HOUR is an urgent booking for rental that starts within "+RushBookingHour+ " hours.\r\n\nFor any acceptance of RUSH, you will receive an additional RM "+RushBookingCommissionRate+".\r\n\nON this feature if you want to cater RUSH HOUR request", "OK");
        }
        
        /// <summary>
        /// Shows fixed text only; it reads no setting or car state.
        /// </summary>
        private async Task DailyAsync()
        {
            await Application.Current.MainPage.DisplayAlert(AppResources.DailyBookingAlertHeader,
                "DAILY BOOKING is a feature to restrict Guest from booking less than 12 hours rental. \r\n\r\n(Note: Income for 12 hours rent is equivalent to \r\n24 hours/1 full day rent)\r\n",
                "OK");
        }
        
        /// <summary>
        /// Mirrors RushHourAsync: it keeps the current IsRushHour, inverts IsDaily, and flips the
        /// local flag and switch only when the service returns true.
        /// </summary>
        private async Task DailyBookingAsync()
        {
            try
            {
                if (IsDailyBooking == false)
                {
                    var dto = new UpdateCarBookingHourSettingDTO();
                    dto.CarId = CarVm.Id;
                    dto.IsRushHourBooking = IsRushHour;
                    // Inverts only the daily flag; the rush flag is sent unchanged so the service
                    // does not reset it.
                    dto.IsDaily = !IsDailyBooking;
                    var result = await _carOwnerService.UpdateCarBookingSetting(dto);
                    if (result)
                    {
                        var page = CurrentPage as OwnerEditListingPage;
                        await page._switchLogoDailyBooking.RotateTo(180, 150);
                        await page._switchCircleDailyBooking.TranslateTo(20, 0, 180);
                        IsDailyBooking = true;
                    }
                }
                else
                {
                    var dto = new UpdateCarBookingHourSettingDTO();
                    dto.CarId = CarVm.Id;
                    dto.IsRushHourBooking = IsRushHour;
                    dto.IsDaily = !IsDailyBooking;
                    var result = await _carOwnerService.UpdateCarBookingSetting(dto);
                    if (result)
                    {
                        var page = CurrentPage as OwnerEditListingPage;
                        await page._switchLogoDailyBooking.RotateTo(-180, 150);
                        await page._switchCircleDailyBooking.TranslateTo(0, 0, 180);
                        IsDailyBooking = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        
        /// <summary>
        /// The car is removed only after the user confirms. On success this page is popped;
        /// declining or a false result keeps the user here.
        /// </summary>
        async Task RemoveCarAsync()
        {
            if (IsPressEnabled is false)
                return;

            IsPressEnabled = false;

            var confirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question,
                AppResources.RemoveCar,
                AppResources.RemoveCarConfirmation,
                AppResources.Confirm,
                AppResources.Back,
                true);

            if (confirm)
            {
                ActiveCarDTO activeCarDTO = new ActiveCarDTO()
                {
                    CarId = CarVm.Id,
                };
                bool result = await _carOwnerService.RemoveCar(activeCarDTO);

                if (result)
                {
                    await CoreMethods.PopPageModel(false, true);
                }
            }
            // Runs on every path, including after the pop, so the guard is always released.
            IsPressEnabled = true;
        }

        /// <summary>
        /// The current IsListed value picks the direction. A listed car asks to unlist and sends
        /// NotAvailable; an unlisted car asks to list and sends AvailableToRent.
        /// </summary>
        async Task ListOrUnlistCarAsync()
        {
            if (IsPressEnabled is false)
                return;

            IsPressEnabled = false;

            if (IsListed)
            {
                var confirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question,
                AppResources.UnlistCar,
                AppResources.SureUnlist,
                AppResources.Confirm,
                AppResources.Back,
                true);
                
                if (confirm)
                {
                    // The loading popup covers only the service call and is hidden before the
                    // result is checked, so it is closed even when the update fails.
                    await PopupUtils.ShowLoadingPopupAsync("Loading...");
                    bool update = await _carOwnerService.UpdateCarRentStatus(CarVm.Id, CarRentStatus.NotAvailable);
                    await PopupUtils.HideLoadingPopupAsync();
                    
                    // On failure the guard is released and the method returns early, leaving
                    // IsListed unchanged.
                    if (update is false)
                    {
                        IsPressEnabled = true;
                        return;
                    }
                    else
                    {
                        // The flag flips only after the service accepts the new status. A declined
                        // confirmation falls through to the final re-enable.
                        IsListed = !IsListed;
                    }
                }
            }
            else
            {
                var confirm = await PopupUtils.ShowQuestionPopupAsync(PopupType.Question,
                AppResources.ListCar,
                AppResources.SureList,
                AppResources.Confirm,
                AppResources.Back,
                true);
                
                if (confirm)
                {
                    await PopupUtils.ShowLoadingPopupAsync("Loading...");
                    bool update = await _carOwnerService.UpdateCarRentStatus(CarVm.Id, CarRentStatus.AvailableToRent);
                    await PopupUtils.HideLoadingPopupAsync();
                    
                    if (update is false)
                    {
                        IsPressEnabled = true;
                        return;
                    }
                    else
                    {
                        IsListed = !IsListed;
                    }
                }
            }

            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes the full CarVm to the details page.
        /// </summary>
        async Task ViewCarDetailsAsync()
        {
            if (IsPressEnabled is false)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<OwnerCarDetails1PageModel>(CarVm);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Passes only the car id; the availability page works from that.
        /// </summary>
        async Task GoAvailabilityAsync()
        {
            if (IsPressEnabled is false)
                return;

            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TimeListPageModel>(CarVm.Id);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Fetches the car's availability before navigating. If IsActiveByDay is true, it shows an
        /// error alert and stays on this page.
        /// </summary>
        async Task GoBlockAsync()
        {
            if (IsPressEnabled is false)
                return;

            IsPressEnabled = false;
            // The remaining code reads IsActiveByDay straight from this result, so it relies on
            // the service returning an object.
            var availabilityDto = await _carOwnerService.GetCarAvailabilityDate(CarVm.Id);
            if (availabilityDto.IsActiveByDay)
            {
                Utils.ShowAlert("Error", "need to set the availability by date range");
                IsPressEnabled = true;
                return;
            }
            await CoreMethods.PushPageModel<BlockTimeListPageModel>(CarVm.Id);
            IsPressEnabled = true;
        }

        /// <summary>
        /// Only decimal return data is used; any other returned type is ignored. A returned
        /// 120.00m, for example, sets RentalPrice to 120.00 and writes the same value into
        /// CarVm.RentalPrice, so other pages that hold this CarViewModel see it too.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            if (returnedData is decimal newRentalPrice)
            {
                CarVm.RentalPrice = RentalPrice = newRentalPrice;
            }
        }
    }
}
