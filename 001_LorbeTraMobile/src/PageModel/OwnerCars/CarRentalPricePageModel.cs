/*
 * Lets an owner choose a car's rental price on a slider between a minimum and maximum fetched from
 * the car owner service, then saves it. Init stores the car id and its current price. Each time
 * the view appears, the range is loaded first, the slider is placed at the current price, and
 * UpdateSelectedPrice turns the slider position into SelectedPrice and three earning estimates.
 * UpdateCommand sends SelectedPrice to the service and, on success, pops the page with that price
 * as the result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class CarRentalPricePageModel : BasePageModel
    {
        #region Binding Properties

        /// <summary>
        /// The service supplies the price range and saves the chosen price, in both cases for
        /// _carId.
        /// </summary>
        private readonly ICarOwnerService _carOwnerService;

        private decimal _minRental;
        public decimal MinRental
        {
            get => _minRental;
            set
            {
                if (decimal.Equals(_minRental, value)) return;

                _minRental = value;
                RaisePropertyChanged(nameof(MinRental));
            }
        }

        private decimal _maxRental;
        public decimal MaxRental
        {
            get => _maxRental;
            set
            {
                if (decimal.Equals(_maxRental, value)) return;

                _maxRental = value;
                RaisePropertyChanged(nameof(MaxRental));
            }
        }

        private decimal _selectedPrice;
        public decimal SelectedPrice
        {
            get => _selectedPrice;
            set
            {
                if (decimal.Equals(_selectedPrice, value)) return;

                _selectedPrice = value;
                RaisePropertyChanged(nameof(SelectedPrice));
            }
        }

        private decimal _dailyEarning;
        public decimal DailyEarning
        {
            get => _dailyEarning;
            set
            {
                if (decimal.Equals(_dailyEarning, value)) return;

                _dailyEarning = value;
                RaisePropertyChanged(nameof(DailyEarning));
            }
        }

        private decimal _weeklyEarning;
        public decimal WeeklyEarning
        {
            get => _weeklyEarning;
            set
            {
                if (decimal.Equals(_weeklyEarning, value)) return;

                _weeklyEarning = value;
                RaisePropertyChanged(nameof(WeeklyEarning));
            }
        }

        private decimal _monthlyEarning;
        public decimal MonthlyEarning
        {
            get => _monthlyEarning;
            set
            {
                if (decimal.Equals(_monthlyEarning, value)) return;

                _monthlyEarning = value;
                RaisePropertyChanged(nameof(MonthlyEarning));
            }
        }

        #endregion

        #region Commands

        private ICommand _updateCommand;
        public ICommand UpdateCommand
        {
            get => _updateCommand;
            set
            {
                if (Equals(_updateCommand, value)) return;

                _updateCommand = value;
                RaisePropertyChanged(nameof(UpdateCommand));
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The slider is read as a percentage of the way from MinRental to MaxRental, so this
        /// starting value of 50 places the first price at the midpoint.
        /// </summary>
        private double _sliderValue = 50;
        public double SliderValue
        {
            get => _sliderValue;
            set
            {
                if (_sliderValue == value) return;

                _sliderValue = value;
                RaisePropertyChanged(nameof(SliderValue));
            }
        }

        /// <summary>
        /// The car's stored price from Init is used only to place the slider; the value that gets
        /// saved is SelectedPrice.
        /// </summary>
        private decimal? _rentalPrice;
        public decimal? RentalPrice
        {
            get => _rentalPrice;
            set
            {
                if (Nullable.Equals(RentalPrice, value)) return;

                _rentalPrice = value;
                RaisePropertyChanged(nameof(RentalPrice));
            }
        }

        #endregion

        private int _carId;

        public CarRentalPricePageModel(ICarOwnerService carOwnerService)
        {
            _carOwnerService = carOwnerService;
            UpdateCommand = new Command(async () => await UpdateAsync());
        }

        #region Overrides

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is CarViewModel carVm)
            {
                _carId = carVm.Id;
                RentalPrice = carVm.RentalPrice;
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // The range must be loaded before the slider can be placed, because the slider
            // position is derived from MinRental and MaxRental.
            await LoadAvailablePrice();

            if (RentalPrice.HasValue)
            {
                InitiateSliderValue();
            }

            UpdateSelectedPrice();
        }

        #endregion

        private void InitiateSliderValue()
        {
            // Example: with a minimum of 50, a maximum of 150 and a rental price of 80, this gives
            // (80 - 50) * 100 = 3000, and 3000 / 100 = 30, so the slider lands at 30; the value is
            // not clamped here.
            var selectedPriceFromMinRental = (RentalPrice - MinRental) * 100;
            var range = MaxRental - MinRental;
            // When the minimum equals the maximum, including both being 0 because no range was
            // loaded, dividing would fail, so the slider keeps its current value.
            if (range == 0) return;

            var sliderValue = (selectedPriceFromMinRental) / (range);
            // The result is null only when RentalPrice is null, and the caller has already ruled
            // that out.
            if (sliderValue != null)
            {
                SliderValue = (double) sliderValue;
            }
        }

        private async Task LoadAvailablePrice()
        {
            var prices = await _carOwnerService.GetCarRentalPriceRange(_carId);
            // A null range leaves MinRental and MaxRental at their earlier values (0 on the first
            // load), which UpdateSelectedPrice then turns into a price of 0.
            if (prices == null) return;

            MinRental = Utilities.Utils.RoundUpPriceAmount(prices.MinPrice);
            MaxRental = Utilities.Utils.RoundUpPriceAmount(prices.MaxPrice);

            // The slider percentage becomes a price: with a range of 50 to 150 and the slider at
            // 50, this gives 50 + 100 * 50 / 100 = 100. ViewIsAppearing then recomputes the price
            // through UpdateSelectedPrice.
            SelectedPrice = Utilities.Utils.RoundingPriceAmount(MinRental +
                (((MaxRental - MinRental) * decimal.Parse(SliderValue.ToString())) / 100));
        }

        private async Task UpdateAsync()
        {
            // The loading popup is hidden at the end in both outcomes; a false result shows no
            // message and leaves the page open.
            await Utilities.PopupUtils.ShowLoadingPopupAsync("Loading...");

            var result = await _carOwnerService.UpdateCarRentalPrice(_carId, SelectedPrice);
            if (result)
            {
                await Utilities.PopupUtils.ShowResultPopupAsync(PopupType.Successful, AppResources.Success,
                    AppResources.CarRentalPriceUpdated, "Ok");

                // The saved price is returned to the page model underneath as its pop result.
                await CoreMethods.PopPageModel(SelectedPrice);
            }

            await Utilities.PopupUtils.HideLoadingPopupAsync();
        }

        public void UpdateSelectedPrice()
        {
            // A zero bound is treated as having no range: the price becomes 0, and the three
            // earning values keep their previous figures.
            if (MinRental == 0 || MaxRental == 0)
            {
                SelectedPrice = 0;
                return;
            }

            SelectedPrice = Utilities.Utils.RoundUpPriceAmount(MinRental + (((MaxRental - MinRental) * decimal.Parse(SliderValue.ToString())) / 100));

            // When rounding pushes the price past the maximum, it is capped at the whole part of
            // the maximum; for example, a maximum of 150.75 gives 150.
            if (SelectedPrice > MaxRental)
            {
                SelectedPrice = Math.Round(Math.Floor(MaxRental), 2);
            }

            // With a price of 10, the daily figure is 10 * 12 = 120, the weekly figure is 10 * 0.9
            // * 7 * 12 = 756, and the monthly figure is 10 * 0.8 * 30 * 12 = 2880, each before
            // rounding.
            DailyEarning = Utilities.Utils.RoundingPriceAmount(SelectedPrice * 12);
            WeeklyEarning = Utilities.Utils.RoundingPriceAmount(SelectedPrice * 0.9M * 7 * 12);
            MonthlyEarning = Utilities.Utils.RoundingPriceAmount(SelectedPrice * 0.8M * 30 * 12);
        }
    }
}
