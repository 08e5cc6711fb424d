/*
 * Drives the booking payment screen: it takes the car rental request handed in through Init,
 * prices it, lets the user pick a payment method and apply a voucher, then submits the request and
 * routes to payment. Each time the view appears it reloads the pocket credit balance and the
 * cached user profile. It then recomputes the rental, travel package, delivery and deposit amounts
 * and sums them into GrandTotal. Choosing a payment method, or applying or removing a voucher,
 * recomputes the deposit or the grand total, since both depend on that choice. PayAsync copies the
 * computed amounts into the request and sends it. It then either opens a web checkout page, whose
 * result comes back as a MessagingCenter message, or goes straight to the completion page when
 * paying from pocket credit.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.SenangPay;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.DTO.SenangPay;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Payment;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.PageModel.Payment;
using LorbeTra.Mobile.PageModel.Voucher;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Voucher;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class PaymentDetailsPageModel : BasePageModel
    {
        /// <summary>
        /// Injected services; the renter service supplies the accepted-booking count used for the
        /// deposit and also submits the finished rental request.
        /// </summary>
        private readonly IRenterService _renterService;
        private readonly IUserService _userService;
        private readonly IAuthService _authService;
        /// <summary>
        /// Builds the web checkout URL that PayAsync opens for gateway payments.
        /// </summary>
        private readonly ISenangPayService _senangPayService;

        private ICommand _payCommand;
        private ICommand _tosCheckedCommand;
        private ICommand _getPocketCreditCommand;
        private ICommand _goTncPageCommand;
        private ICommand _selectPaymentCommand;
        private ICommand _goVoucherPageCommand;
        private ICommand _topupCommand;
        private ICommand _checkPocketEnoughCommand;
        private ICommand _openTosCommand;
        private ICommand _openPPCommand;
        private ICommand _removeVoucherCommand;

        private string _voucherCode;
        private decimal _lorbetraCredit;

        /// <summary>
        /// Both start false; after a recognised choice in SelectPaymentAsync exactly one is true,
        /// and PayAsync refuses to continue while neither is set.
        /// </summary>
        private bool _isPaymentGatewaySelected;
        private bool _isLorbetraPocketSelected;
        /// <summary>
        /// True when GrandTotal exceeds the pocket credit balance; set by CheckPocketEnoughAsync.
        /// </summary>
        private bool _isPocketMoneyNotEnough;

        private EWalletViewModel _selectedEWallet;
        private BankViewModel _selectedBanking;
        private CardViewModel _primaryCard = new CardViewModel();

        // Invoice related properties
        private decimal _grandTotal;
        /// <summary>
        /// Invoice amounts; each is set by its own Calculate method, and CalculateGrandTotal
        /// derives the grand total from them.
        /// </summary>
        private decimal _subTotal;
        private decimal _rushCommisonRate;
        private bool _isRushHourBooking;
        private decimal _travelPackageTotal;
        private decimal _deliveryTotal;
        private decimal _depositTotal;
        private decimal _voucherDiscountTotal;
        private decimal _longTermDiscountTotal;
        private bool _isLongTermDiscountAvailable;
        /// <summary>
        /// Per-leg delivery fees, kept separate so that PayAsync can send each one with the
        /// request.
        /// </summary>
        private decimal _pickupDeliveryFee;
        private decimal _returnDeliveryFee;

        /// <summary>
        /// Toggled by TosCheckedCommand; PayAsync will not submit while it is false.
        /// </summary>
        private bool _isTncChecked;
        private string _bookingReminder;

        /// <summary>
        /// The rental request received in Init. Every Calculate method reads it and PayAsync fills
        /// in its price fields before submitting it, so Init must receive one before the view
        /// appears.
        /// </summary>
        AddCarRentalRequestDTO _dto;
        /// <summary>
        /// Loaded once and then reused; its name, email and phone go into a gateway checkout.
        /// </summary>
        UserProfileDTO _profile;

        /// <summary>
        /// The voucher currently applied; PayAsync puts its Id on the request, and
        /// RemoveVoucherAsync clears it.
        /// </summary>
        VoucherViewModel _voucherUsed;
        public PaymentDetailsPageModel(IRenterService renterService,
            IUserService userService,
            IAuthService authService, ISenangPayService senangPayService)
        {
            _renterService = renterService;
            _userService = userService;
            _authService = authService;
            _senangPayService = senangPayService;

            // Each command wraps an async method; Command runs the lambda without awaiting it, so
            // a command's Execute returns before the work has finished.
            PayCommand = new Command(async () => await PayAsync());
            GoTncPageCommand = new Command(async () => await GoTncPageAsync());
            GetPocketCreditCommand = new Command(async () => await GetPocketCreditAsync());
            GoVoucherPageCommand = new Command(async () => await GoVoucherPageAsync());
            // The command parameter is turned into a string and matched against the method tokens
            // in SelectPaymentAsync.
            SelectPaymentCommand = new Command(async (paymentMethod) => await SelectPaymentAsync(paymentMethod.ToString()));
            TopupCommand = new Command(async () => await TopupAsync());
            CheckPocketEnoughCommand = new Command(async () => await CheckPocketEnoughAsync());
            OpenTosCommand = new Command(async () => await OpenTosAsync());
            OpenPPCommand = new Command(async () => await OpenPPAsync());
            TosCheckedCommand = new Command(async () => await TosCheckedAsync());
            RemoveVoucherCommand = new Command(async () => await RemoveVoucherAsync());
        }

        ~PaymentDetailsPageModel()
        {

        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Only an AddCarRentalRequestDTO is kept; any other init data leaves _dto as it was.
            if (initData is AddCarRentalRequestDTO dto)
            {
                _dto = dto;
            }
        }

        private async Task TosCheckedAsync()
        {
            // Flips the agreement state on each tap; nothing is awaited.
            IsTncChecked = !IsTncChecked;
        }

        private async Task OpenPPAsync()
        {
            try
            {
                // IsPressEnabled blocks repeat taps while the browser opens; the catch restores it
                // so that a failed launch does not leave every guarded command disabled.
                if (!IsPressEnabled)
                    return;
                IsPressEnabled = false;
                await Xamarin.Essentials.Browser.OpenAsync("https://www.carrental.example/privacy-policy/",
                    Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                IsPressEnabled = true;
            }
            catch (Exception)
            {
                IsPressEnabled = true;
            }
        }

        private async Task OpenTosAsync()
        {
            try
            {
                // Same guard as OpenPPAsync, used here for the terms of service page.
                if (!IsPressEnabled)
                    return;
                IsPressEnabled = false;
                await Xamarin.Essentials.Browser.OpenAsync("https://www.carrental.example/term-of-service/",
                    Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
                IsPressEnabled = true;
            }
            catch (Exception)
            {
                IsPressEnabled = true;
            }
        }

        private async Task GetUserProfile()
        {
            // The profile is fetched only the first time; later appearances reuse the cached one.
            if (_profile == null)
            {
                _profile = await _authService.GetUserProfile();
            }

            // If no profile is available, an alert is shown and this page is popped, because
            // PayAsync needs the profile's contact details.
            if (_profile == null)
            {
                Utils.ShowAlert(AppResources.Alert, "Invalid Profile");
                await CoreMethods.PopPageModel(false, true);
            }
        }

        private void CalculateTravelPackageTotal()
        {
            decimal totalAmt = 0;
            // Sums price times unit count over the request's packages; for example, 2 units at
            // 15.00 plus 1 at 30.00 gives 60.00 before rounding. An empty list gives 0.
            foreach (var item in _dto.VechiclePackages)
            {
                totalAmt += item.Price * (decimal)item.Unit;
            }

            TravelPackageTotal = Utils.RoundingPriceAmount(totalAmt);
        }

        private async Task CalculateDepositTotal()
        {
            // The deposit grows with the number of bookings the guest already has accepted.
            var totalNumberOfBooking = await _renterService.GetGuestTotalAcceptedBooking();
            
            // For example, 2 accepted bookings give 100 * 3 = 300, and a guest with 0 gives 100.
            int totalyetToBeAmount = 100 * (totalNumberOfBooking + 1);           

            // Paying from pocket keeps the full deposit. Otherwise the pocket credit is subtracted
            // and the result is floored at 0: with 300 due and 120 credit the deposit is 180, and
            // with 500 credit it is 0.
            if (IsLorbetraPocketSelected)
            {
                int result = totalyetToBeAmount;
                DepositTotal = result > 0 ? result : 0;
            }
            else
            {
                decimal result = totalyetToBeAmount - LorbeTraCredit;
                DepositTotal = result > 0 ? result : 0;
            }

            // The reminder quotes the full amount before any credit offset, together with the
            // booking count.
            SetDepositAmount(totalNumberOfBooking, totalyetToBeAmount);

        }

        public void SetDepositAmount(int numberofBooking, decimal deposit)
        {
            // Formats the localized reminder text with the booking count and deposit, then appends
            // a trailing space.
            BookingReminder = string.Format(AppResources.BookingReminder, numberofBooking, deposit) + " ";
        }

        private void CalculateDeliveryFeeTotal()
        {
            // Delivery costs 2 per kilometre, with a minimum of 10 per leg.
            decimal perKiloCost = 2;

            if (_dto.PickupMethod == CarPickupMethod.Delivery)
            {
                // Measures the distance from the car's location to where the customer receives it;
                // a missing coordinate is taken as 0.
                double distance = Utils.CalculateDistance(_dto.CarLocation.Latitude.GetValueOrDefault(),
                _dto.CarLocation.Longitude.GetValueOrDefault(), _dto.CustomerReceiveCarLocation.Latitude.GetValueOrDefault(),
                _dto.CustomerReceiveCarLocation.Longitude.GetValueOrDefault());

                // Distance is rounded up to whole kilometres before pricing: 3.2 gives 4 * 2 = 8,
                // which is raised to the minimum of 10, while 7.1 gives 8 * 2 = 16.
                decimal deliverFee = Math.Ceiling(decimal.Parse(distance.ToString())) * perKiloCost;
                PickupDeliveryFee = deliverFee >= 10 ? Utils.RoundingPriceAmount(deliverFee) : Utils.RoundingPriceAmount(10);
            }

            // The return leg is priced the same way, against the customer's return location.
            if (_dto.ReturnMethod == CarPickupMethod.Delivery)
            {
                double distance = Utils.CalculateDistance(_dto.CarLocation.Latitude.GetValueOrDefault(),
                _dto.CarLocation.Longitude.GetValueOrDefault(), _dto.CustomerReturnCarLocation.Latitude.GetValueOrDefault(),
                _dto.CustomerReturnCarLocation.Longitude.GetValueOrDefault());
                decimal deliverFee = Math.Ceiling(decimal.Parse(distance.ToString())) * perKiloCost;
                ReturnDeliveryFee = deliverFee >= 10 ? Utils.RoundingPriceAmount(deliverFee) : Utils.RoundingPriceAmount(10);
            }

            // When either leg is delivered, the total is the sum of both leg fees; otherwise it is
            // 0.
            if (_dto.PickupMethod == CarPickupMethod.Delivery || _dto.ReturnMethod == CarPickupMethod.Delivery)
            {
                DeliveryTotal = PickupDeliveryFee + ReturnDeliveryFee;
            }
            else
            {
                DeliveryTotal = Utils.RoundingPriceAmount(0);
            }
        }
        
        private void CalculateRentalTotal()
        {
            // Hours are rounded up, so 49 hours 10 minutes counts as 50 hours.
            double totalhours = Math.Ceiling((_dto.EndTime - _dto.StartTime).TotalHours);
            decimal pricePerHour = _dto.PricePerHour;
            // A full day is charged as 12 hours at the hourly price.
            decimal dayRate = pricePerHour * 12;

            // Whole days are charged at the day rate and leftover hours at the hourly rate, capped
            // at 12 so a partial day never costs more than a full one. At 10 per hour, 50 hours is
            // 2 days plus 2 hours: 240 + 20 = 260. 70 hours is 2 days plus 22 hours capped to 12:
            // 240 + 120 = 360.
            var calculateDays = Math.Floor(totalhours / 24);
            var totalhoursLeftInDays = totalhours - (24 * calculateDays);
            var totalhoursNorm = totalhoursLeftInDays > 12 ? 12 : totalhoursLeftInDays;
            decimal totalrentalPrice = (decimal.Parse(calculateDays.ToString()) * dayRate) +
                (decimal.Parse(totalhoursNorm.ToString()) * pricePerHour);

            // The rush commission is added before the long-term discount, so it is discounted as
            // well.
            totalrentalPrice = _dto.IsRushBooking ? (totalrentalPrice + _dto.RushCommissionRate) : totalrentalPrice;

            // The discount tier depends on whole days only: 7 to 29 days takes 10% off and 30 or
            // more takes 20%. For example, 8 days at 120 a day is 960, which becomes 864.
            if (calculateDays >= 30)
            {
                // apply 20% long term discount
                totalrentalPrice = totalrentalPrice * 0.8M;
            }
            else if(calculateDays >= 7)
            {
                // apply 10% long term discount
                totalrentalPrice = totalrentalPrice * 0.9M;
            }

            SubTotal = Utils.RoundingPriceAmount(totalrentalPrice);
        }
        private void CalculateGrandTotal()
        {
            // A result below 0 is clamped to 0, so a discount larger than the sum yields a grand
            // total of 0 rather than a negative charge.
            GrandTotal = SubTotal + TravelPackageTotal + DeliveryTotal + DepositTotal - VoucherDiscountTotal - LongTermDiscountTotal;
            GrandTotal = GrandTotal < 0 ? 0 : GrandTotal;
        }

        private void CalculateRushHourBooking()
        {
            // Only copies the request's rush fields for display; the commission itself is already
            // included in SubTotal.
            RushCommissionRate = _dto.RushCommissionRate;
            IsRushHourBooking = _dto.IsRushBooking;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Drops any checkout-result subscription from an earlier payment attempt now that this
            // page is showing again.
            MessagingCenter.Unsubscribe<PaymentWebviewPage, string>(this, "SENANGPAY");
            // Both commands start without being awaited, so they run alongside the steps below.
            GetPocketCreditCommand.Execute(null);
            CheckPocketEnoughCommand.Execute(null);
            // The profile is loaded before pricing. The deposit is computed before the grand
            // total, which sums all the amounts calculated above it.
            await GetUserProfile();
            CalculateRentalTotal();
            CalculateTravelPackageTotal();
            CalculateDeliveryFeeTotal();
            await CalculateDepositTotal();
            CalculateGrandTotal();
            CalculateRushHourBooking();
        }

        private async Task TopupAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            // Opens the top-up page; the balance is reloaded in ViewIsAppearing when this page
            // shows again.
            await CoreMethods.PushPageModel<TopupPageModel>();
            IsPressEnabled = true;
        }

        private async Task CheckPocketEnoughAsync()
        {
            // Compares against whatever GrandTotal holds at the moment of the call.
            IsPocketMoneyNotEnough = GrandTotal > LorbeTraCredit;
        }

        private async Task GetPocketCreditAsync()
        {
            // The balance is rounded with the same helper used for the price amounts, so the two
            // compare on the same footing.
            var pocketRespond = await _userService.GetUserCreditBalance();
            LorbeTraCredit = Utils.RoundingPriceAmount(pocketRespond);
        }

        private async Task GoVoucherPageAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<ListVoucherPageModel>();
            IsPressEnabled = true;
        }

        private async Task RemoveVoucherAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // Clearing the voucher drops its Id from the next request and zeroes the discount; the
            // grand total is recomputed so the invoice reflects the change.
            VoucherCode = null;
            _voucherUsed = null;
            VoucherDiscountTotal = 0;
            CalculateGrandTotal();

            IsPressEnabled = true;
        }

        private async Task SelectPaymentAsync(string paymentMethod)
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // The tokens come from the view's command parameter; any other string leaves both
            // flags as they were.
            switch (paymentMethod)
            {
                case "paymentgateway":
                    IsLorbetraPocketSelected = false;
                    IsPaymentGatewaySelected = true;
                    break;

                case "LorbeTraPocket":
                    IsLorbetraPocketSelected = true;
                    IsPaymentGatewaySelected = false;
                    break;
            }

            // The deposit depends on the chosen method, so the deposit and then the grand total
            // are recomputed after each choice.
            await CalculateDepositTotal();
            CalculateGrandTotal();

            IsPressEnabled = true;
        }
        private async Task PayAsync()
        {
            if (!IsPressEnabled)
                return;
            // These checks run before the press guard is taken, in this order: agreement to terms,
            // a chosen method, then enough credit for a pocket payment.
            if (!IsTncChecked)
            {
                await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, AppResources.AgreeToTOSForPayment, "Ok", false);
                return;
            }
            if (!IsPaymentGatewaySelected && !IsLorbetraPocketSelected)
            {
                await CoreMethods.DisplayAlert(AppResources.Error, AppResources.PleaseSelectAPaymentMethod, "OK");
                return;
            }
            // At this point only the pocket is selected; when GrandTotal exceeds the credit, the
            // user is shown the required amount and sent to the top-up page.
            if (!IsPaymentGatewaySelected && GrandTotal > LorbeTraCredit)
            {
                await CoreMethods.DisplayAlert(AppResources.Error, string.Format(AppResources.InsufficientLorbetraCreditTopupMin, GrandTotal), "OK");
                await CoreMethods.PushPageModel<TopupPageModel>();
                return;
            }

            IsPressEnabled = false;
            // The priced amounts are copied into the request, so the booking is stored with the
            // same figures shown on screen.
            _dto.PaymentType = IsLorbetraPocketSelected ? Enum.ipay88.iPay88PaymentIdEnum.LorbeTraPocket : Enum.ipay88.iPay88PaymentIdEnum.PaymentGateway;
            _dto.PaymentMethod = IsLorbetraPocketSelected ? PaymentMethod.InAppCredit : PaymentMethod.CreditCard;
            _dto.RentalFee = SubTotal;
            _dto.DeliveryFee = DeliveryTotal;
            _dto.TravelPackageFee = TravelPackageTotal;
            _dto.Discount = VoucherDiscountTotal;
            _dto.Subtotal = SubTotal;
            _dto.Deposit = DepositTotal;
            _dto.GrandTotal = GrandTotal;
            // Without an applied voucher, the request's VoucherId is left as it was.
            if (_voucherUsed != null)
            {
                _dto.VoucherId = _voucherUsed.Id;
            }
            _dto.PickupDeliveryFee = PickupDeliveryFee;
            _dto.ReturnDeliveryFee = ReturnDeliveryFee;
            // A positive id means the booking was created; otherwise nothing more happens and the
            // guard is released.
            var bookingId = await _renterService.AddCarRentalRequest(_dto);

            if (bookingId > 0)
            {
                if (_dto.PaymentMethod != PaymentMethod.InAppCredit)
                {
                    // Subscribes for the web view's result message before pushing the page, so its
                    // reply reaches HandleSenanyPaySuccessPay.
                    MessagingCenter.Subscribe<PaymentWebviewPage, string>(this, "SENANGPAY", (sender, arg) =>
                    {
                        HandleSenanyPaySuccessPay(arg);
                    });
                    var chechkout = new SenanyPayCheckoutDTO();
                    // The order id ties the payment to the booking: booking id 57 gives
                    // BOOKING@57. The detail text carries the rounded amount.
                    chechkout.amount = Utils.RoundingPriceAmount(GrandTotal);
                    chechkout.detail = $"Booking_{chechkout.amount}";
                    chechkout.order_id = "BOOKING@" + bookingId;
                    chechkout.name = _profile.Name;
                    chechkout.email = _profile.Email;
                    chechkout.phone = _profile.PhoneNumber;

                    var url = await _senangPayService.BuildCheckoutURL(chechkout);
                    await CoreMethods.PushPageModel<PaymentWebviewPageModel>(url);
                }
                else
                {
                    // Pocket payments need no web step and go straight to the completion page with
                    // the submitted request.
                    await CoreMethods.PushPageModel<BookingCompletedPageModel>(_dto);
                }
            }
            IsPressEnabled = true;
        }


        private async Task GoTncPageAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<BookingTncPageModel>();
            IsPressEnabled = true;
        }

        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            // Handles data returned to this page; a returned VoucherViewModel is priced and
            // applied, and any other data is ignored.
            if (returnedData is VoucherViewModel vm)
            {
                if(vm != null)
                {
                    CalculateVoucherDiscount(vm);
                }
                
            }
        }
        private void HandleSenanyPaySuccessPay(string returnUrl)
        {
            // Runs on the main thread because the handler navigates and shows alerts.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var url = new Uri(returnUrl);
                // The status value in the return URL's query decides the outcome. Only "1" counts
                // as paid; any other value shows the URL's message parameter as an error.
                var status = System.Web.HttpUtility.ParseQueryString(url.Query).Get("status");

                if (status == "1")
                {
                    await CoreMethods.PushPageModel<BookingCompletedPageModel>(_dto);
                }
                else
                {
                    var message = System.Web.HttpUtility.ParseQueryString(url.Query).Get("message");
                    Utils.ShowAlert(AppResources.Error, message);
                }

            });

        }
        private async void CalculateVoucherDiscount(VoucherViewModel vm)
        {
            // Vouchers are measured against rental plus travel packages only, excluding delivery
            // and deposit.
            decimal totalToCheckin = SubTotal + TravelPackageTotal;

            if (vm.MinSpendValue != null)
            {
                // Below the minimum spend, the voucher is rejected with a popup and any previously
                // applied voucher stays in place.
                if (totalToCheckin < vm.MinSpendValue)
                {
                    await PopupUtils.ShowResultPopupAsync(PopupType.Alert, AppResources.Alert, string.Format(AppResources.MinSpendOfVoucher, vm.MinSpendValue.Value.ToString("N2")), "Ok", false);
                    return;
                }
            }

            if (vm.IsPercentage)
            {
                // Percentage vouchers take that share of the base and are capped by
                // MaxDiscountValue when one is set: 10% of 250 is 25, cut to 20 by a cap of 20.
                // Fixed vouchers use DiscountValue as it is.
                var denormalizeAmt = totalToCheckin * vm.DiscountValue / 100;
                if (vm.MaxDiscountValue != null)
                {
                    if (denormalizeAmt > vm.MaxDiscountValue.Value)
                    {
                        denormalizeAmt = (decimal)vm.MaxDiscountValue;
                    }
                }

                VoucherDiscountTotal = Utils.RoundingPriceAmount(denormalizeAmt);
            }
            else
            {
                VoucherDiscountTotal = Utils.RoundingPriceAmount(vm.DiscountValue);
            }

            // Only a voucher whose discount applies is kept and sent with the booking.
            _voucherUsed = vm;
            VoucherCode = vm.Code;
            CalculateGrandTotal();
        }
        public CardViewModel PrimaryCard
        {
            get { return _primaryCard; }
            set
            {
                if (Equals(_primaryCard, value)) return;
                _primaryCard = value;
                RaisePropertyChanged(nameof(PrimaryCard));
            }
        }
        /// <summary>
        /// All command properties follow one pattern: the setter ignores an equal value, and
        /// otherwise stores the new one and raises PropertyChanged so bound views update.
        /// </summary>
        public ICommand GetPocketCreditCommand
        {
            get
            {
                return _getPocketCreditCommand;
            }
            set
            {
                if (object.Equals(_getPocketCreditCommand, value))
                    return;
                _getPocketCreditCommand = value;
                RaisePropertyChanged(nameof(GetPocketCreditCommand));
            }
        }
        public ICommand PayCommand
        {
            get
            {
                return _payCommand;
            }
            set
            {
                if (object.Equals(_payCommand, value))
                    return;
                _payCommand = value;
                RaisePropertyChanged(nameof(PayCommand));
            }
        }
        public ICommand GoTncPageCommand
        {
            get
            {
                return _goTncPageCommand;
            }
            set
            {
                if (object.Equals(_goTncPageCommand, value))
                    return;
                _goTncPageCommand = value;
                RaisePropertyChanged(nameof(GoTncPageCommand));
            }
        }
        public ICommand SelectPaymentCommand
        {
            get
            {
                return _selectPaymentCommand;
            }
            set
            {
                if (object.Equals(_selectPaymentCommand, value))
                    return;
                _selectPaymentCommand = value;
                RaisePropertyChanged(nameof(SelectPaymentCommand));
            }
        }
        public ICommand GoVoucherPageCommand
        {
            get
            {
                return _goVoucherPageCommand;
            }
            set
            {
                if (object.Equals(_goVoucherPageCommand, value))
                    return;
                _goVoucherPageCommand = value;
                RaisePropertyChanged(nameof(GoVoucherPageCommand));
            }
        }
        public ICommand TopupCommand
        {
            get
            {
                return _topupCommand;
            }
            set
            {
                if (object.Equals(_topupCommand, value))
                    return;
                _topupCommand = value;
                RaisePropertyChanged(nameof(TopupCommand));
            }
        }
        public ICommand CheckPocketEnoughCommand
        {
            get
            {
                return _checkPocketEnoughCommand;
            }
            set
            {
                if (object.Equals(_checkPocketEnoughCommand, value))
                    return;
                _checkPocketEnoughCommand = value;
                RaisePropertyChanged(nameof(CheckPocketEnoughCommand));
            }
        }

        public ICommand OpenTosCommand
        {
            get
            {
                return _openTosCommand;
            }
            set
            {
                if (object.Equals(_openTosCommand, value))
                    return;
                _openTosCommand = value;
                RaisePropertyChanged(nameof(OpenTosCommand));
            }
        }
        public ICommand OpenPPCommand
        {
            get
            {
                return _openPPCommand;
            }
            set
            {
                if (object.Equals(_openPPCommand, value))
                    return;
                _openPPCommand = value;
                RaisePropertyChanged(nameof(OpenPPCommand));
            }
        }
        public ICommand TosCheckedCommand
        {
            get
            {
                return _tosCheckedCommand;
            }
            set
            {
                if (object.Equals(_tosCheckedCommand, value))
                    return;
                _tosCheckedCommand = value;
                RaisePropertyChanged(nameof(TosCheckedCommand));
            }
        }
        public ICommand RemoveVoucherCommand
        {
            get
            {
                return _removeVoucherCommand;
            }
            set
            {
                if (object.Equals(_removeVoucherCommand, value))
                    return;
                _removeVoucherCommand = value;
                RaisePropertyChanged(nameof(RemoveVoucherCommand));
            }
        }
        /// <summary>
        /// Compared ordinally, so a change in letter case counts as a change.
        /// </summary>
        public string VoucherCode
        {
            get { return _voucherCode; }
            set
            {
                if (string.Equals(_voucherCode, value, StringComparison.Ordinal))
                    return;
                _voucherCode = value;
                RaisePropertyChanged(nameof(VoucherCode));
            }
        }
        /// <summary>
        /// Loaded in GetPocketCreditAsync and read by the deposit offset, the sufficiency check and
        /// PayAsync.
        /// </summary>
        public decimal LorbeTraCredit
        {
            get { return _lorbetraCredit; }
            set
            {
                if (decimal.Equals(_lorbetraCredit, value))
                    return;
                _lorbetraCredit = value;
                RaisePropertyChanged(nameof(LorbeTraCredit));
            }
        }
        public bool IsPaymentGatewaySelected
        {
            get { return _isPaymentGatewaySelected; }
            set
            {
                if (_isPaymentGatewaySelected == value)
                {
                    return;
                }
                _isPaymentGatewaySelected = value;
                RaisePropertyChanged(nameof(IsPaymentGatewaySelected));
            }
        }
        public bool IsLorbetraPocketSelected
        {
            get { return _isLorbetraPocketSelected; }
            set
            {
                if (_isLorbetraPocketSelected == value)
                {
                    return;
                }
                _isLorbetraPocketSelected = value;
                RaisePropertyChanged(nameof(IsLorbetraPocketSelected));
            }
        }
        public bool IsPocketMoneyNotEnough
        {
            get { return _isPocketMoneyNotEnough; }
            set
            {
                if (_isPocketMoneyNotEnough == value)
                {
                    return;
                }
                _isPocketMoneyNotEnough = value;
                RaisePropertyChanged(nameof(IsPocketMoneyNotEnough));
            }
        }

        public EWalletViewModel SelectedEWallet
        {
            get { return _selectedEWallet; }
            set
            {
                if (object.Equals(_selectedEWallet, value))
                    return;
                _selectedEWallet = value;
                RaisePropertyChanged(nameof(SelectedEWallet));
            }
        }
        public BankViewModel SelectedBanking
        {
            get { return _selectedBanking; }
            set
            {
                if (object.Equals(_selectedBanking, value))
                    return;
                _selectedBanking = value;
                RaisePropertyChanged(nameof(SelectedBanking));
            }
        }
        /// <summary>
        /// Bound to the displayed total; PayAsync stores it on the request and rounds it again for
        /// the checkout amount.
        /// </summary>
        public decimal GrandTotal
        {
            get { return _grandTotal; }
            set
            {
                if (decimal.Equals(_grandTotal, value))
                    return;
                _grandTotal = value;
                RaisePropertyChanged(nameof(GrandTotal));
            }
        }

        /// <summary>
        /// Sent as both RentalFee and Subtotal on the request.
        /// </summary>
        public decimal SubTotal
        {
            get { return _subTotal; }
            set
            {
                if (decimal.Equals(_subTotal, value))
                    return;
                _subTotal = value;
                RaisePropertyChanged(nameof(SubTotal));
            }
        }

        public decimal RushCommissionRate
        {
            get { return _rushCommisonRate; }
            set
            {
                if (decimal.Equals(_rushCommisonRate, value))
                    return;
                _rushCommisonRate = value;
                RaisePropertyChanged(nameof(RushCommissionRate));
            }
        }

        public bool IsRushHourBooking
        {
            get { return _isRushHourBooking; }
            set
            {
                if (_isRushHourBooking == value)
                {
                    return;
                }
                _isRushHourBooking = value;
                RaisePropertyChanged(nameof(IsRushHourBooking));
            }
        }

        public decimal TravelPackageTotal
        {
            get { return _travelPackageTotal; }
            set
            {
                if (decimal.Equals(_travelPackageTotal, value))
                    return;
                _travelPackageTotal = value;
                RaisePropertyChanged(nameof(TravelPackageTotal));
            }
        }

        public decimal DeliveryTotal
        {
            get { return _deliveryTotal; }
            set
            {
                if (decimal.Equals(_deliveryTotal, value))
                    return;
                _deliveryTotal = value;
                RaisePropertyChanged(nameof(DeliveryTotal));
            }
        }
        /// <summary>
        /// Already reduced by pocket credit when the pocket is not the selected method.
        /// </summary>
        public decimal DepositTotal
        {
            get { return _depositTotal; }
            set
            {
                if (decimal.Equals(_depositTotal, value))
                    return;
                _depositTotal = value;
                RaisePropertyChanged(nameof(DepositTotal));
            }
        }

        /// <summary>
        /// Zero when no voucher is applied; set by CalculateVoucherDiscount.
        /// </summary>
        public decimal VoucherDiscountTotal
        {
            get { return _voucherDiscountTotal; }
            set
            {
                if (decimal.Equals(_voucherDiscountTotal, value))
                    return;
                _voucherDiscountTotal = value;
                RaisePropertyChanged(nameof(VoucherDiscountTotal));
            }
        }
        /// <summary>
        /// Subtracted in CalculateGrandTotal alongside the voucher discount.
        /// </summary>
        public decimal LongTermDiscountTotal
        {
            get { return _longTermDiscountTotal; }
            set
            {
                if (decimal.Equals(_longTermDiscountTotal, value))
                    return;
                _longTermDiscountTotal = value;
                RaisePropertyChanged(nameof(LongTermDiscountTotal));
            }
        }

        public decimal PickupDeliveryFee
        {
            get { return _pickupDeliveryFee; }
            set
            {
                if (decimal.Equals(_pickupDeliveryFee, value))
                    return;
                _pickupDeliveryFee = value;
                RaisePropertyChanged(nameof(PickupDeliveryFee));
            }
        }
        public decimal ReturnDeliveryFee
        {
            get { return _returnDeliveryFee; }
            set
            {
                if (decimal.Equals(_returnDeliveryFee, value))
                    return;
                _returnDeliveryFee = value;
                RaisePropertyChanged(nameof(ReturnDeliveryFee));
            }
        }
        public bool IsLongTermDiscountAvailable
        {
            get { return _isLongTermDiscountAvailable; }
            set
            {
                if (_isLongTermDiscountAvailable == value)
                {
                    return;
                }
                _isLongTermDiscountAvailable = value;
                RaisePropertyChanged(nameof(IsLongTermDiscountAvailable));
            }
        }
        public bool IsTncChecked
        {
            get { return _isTncChecked; }
            set
            {
                if (_isTncChecked == value)
                {
                    return;
                }
                _isTncChecked = value;
                RaisePropertyChanged(nameof(IsTncChecked));
            }
        }
        /// <summary>
        /// Holds the reminder text from SetDepositAmount, including its trailing space.
        /// </summary>
        public string BookingReminder
        {
            get { return _bookingReminder; }
            set
            {
                if(string.Equals(_bookingReminder, value, StringComparison.Ordinal))
                {
                    return;
                }
                _bookingReminder = value;
                RaisePropertyChanged(nameof(BookingReminder));
            }
        }
    }
}
