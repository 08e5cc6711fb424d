/*
 * Shows a read-only summary of a car rental request before payment, and collects optional remarks.
 * Init receives an AddCarRentalRequestDTO from the previous page, keeps it in _dto and copies
 * display values into bindable properties, converting the stored start and end times from UTC to
 * local time. ConfirmCommand runs ConfirmAsync, which writes the two remark fields back into the
 * same DTO and pushes PaymentDetailsPageModel with it. Init must therefore have run with a DTO
 * before the user confirms.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Enum;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Bookings
{
    public class BookingSummaryPageModel : BasePageModel
    {
        #region Property

        /// <summary>
        /// Every property in this region follows one pattern: the setter returns early when the new
        /// value equals the old one, so RaisePropertyChanged fires only on a real change. Strings
        /// use ordinal, case-sensitive comparison.
        /// </summary>
        public ICommand ConfirmCommand
        {
            get => _confirmCommand;
            set
            {
                if (Equals(_confirmCommand, value))
                {
                    return;
                }
                _confirmCommand = value;
                RaisePropertyChanged(nameof(ConfirmCommand));
            }
        }

        /// <summary>
        /// Bound to the free-text remarks for collection; its value is read only when ConfirmAsync
        /// copies it into ReceiveRemarks on the DTO.
        /// </summary>
        public string CollectRemarks
        {
            get => _collectRemarks;
            set
            {
                if (string.Equals(_collectRemarks, value, StringComparison.Ordinal))
                {
                    return;
                }
                _collectRemarks = value;
                RaisePropertyChanged(nameof(CollectRemarks));
            }
        }

        public string ReturnRemarks
        {
            get => _returnRemarks;
            set
            {
                if (string.Equals(_returnRemarks, value, StringComparison.Ordinal))
                {
                    return;
                }
                _returnRemarks = value;
                RaisePropertyChanged(nameof(ReturnRemarks));
            }
        }

        /// <summary>
        /// True only when the pickup method is Delivery; Init sets it, and nothing else in this
        /// class changes it.
        /// </summary>
        public bool IsCollectRemarksVisible
        {
            get => _isCollectRemarksVisible;
            set
            {
                if (_isCollectRemarksVisible == value)
                {
                    return;
                }
                _isCollectRemarksVisible = value;
                RaisePropertyChanged(nameof(IsCollectRemarksVisible));
            }
        }

        public bool IsReturnRemarksVisible
        {
            get => _isReturnRemarksVisible;
            set
            {
                if (_isReturnRemarksVisible == value)
                {
                    return;
                }
                _isReturnRemarksVisible = value;
                RaisePropertyChanged(nameof(IsReturnRemarksVisible));
            }
        }

        /// <summary>
        /// Holds a display label, not an enum value: Init sets it to "Self Pick-up" or "Car
        /// Delivery".
        /// </summary>
        public string CollectMethod
        {
            get => _collectMethod;
            set
            {
                if (string.Equals(_collectMethod, value, StringComparison.Ordinal))
                {
                    return;
                }
                _collectMethod = value;
                RaisePropertyChanged(nameof(CollectMethod));
            }
        }

        public string ReturnMethod
        {
            get => _returnMethod;
            set
            {
                if (string.Equals(_returnMethod, value, StringComparison.Ordinal))
                {
                    return;
                }
                _returnMethod = value;
                RaisePropertyChanged(nameof(ReturnMethod));
            }
        }

        public string CollectAddress
        {
            get => _collectAddress;
            set
            {
                if (string.Equals(_collectAddress, value, StringComparison.Ordinal))
                {
                    return;
                }
                _collectAddress = value;
                RaisePropertyChanged(nameof(CollectAddress));
            }
        }

        public string ReturnAddress
        {
            get => _returnAddress;
            set
            {
                if (string.Equals(_returnAddress, value, StringComparison.Ordinal))
                {
                    return;
                }
                _returnAddress = value;
                RaisePropertyChanged(nameof(ReturnAddress));
            }
        }

        public string PlateNumber
        {
            get => _plateNumber;
            set
            {
                if (string.Equals(_plateNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _plateNumber = value;
                RaisePropertyChanged(nameof(PlateNumber));
            }
        }

        public string CarDisplayName
        {
            get => _carDisplayName;
            set
            {
                if (string.Equals(_carDisplayName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _carDisplayName = value;
                RaisePropertyChanged(nameof(CarDisplayName));
            }
        }

        /// <summary>
        /// Holds the local-time form of the DTO's StartTime, so the view shows the device's clock
        /// rather than UTC.
        /// </summary>
        public DateTime StartTime
        {

            get => _startTime;
            set
            {
                if (DateTime.Equals(_startTime, value))
                {
                    return;
                }
                _startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        public DateTime EndTime
        {

            get => _endTime;
            set
            {
                if (DateTime.Equals(_endTime, value))
                {
                    return;
                }
                _endTime = value;
                RaisePropertyChanged(nameof(EndTime));
            }
        }

        public string CarCoverPhotoUrl
        {
            get => _carCoverPhotoUrl;
            set
            {
                if (string.Equals(_carCoverPhotoUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _carCoverPhotoUrl = value;
                RaisePropertyChanged(nameof(CarCoverPhotoUrl));
            }
        }

        public string OwnerInitialName
        {
            get => _ownerInitialName;
            set
            {
                if (string.Equals(_ownerInitialName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ownerInitialName = value;
                RaisePropertyChanged(nameof(OwnerInitialName));
            }
        }

        public string OwnerImageUrl
        {
            get => _ownerImageUrl;
            set
            {
                if (string.Equals(_ownerImageUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ownerImageUrl = value;
                RaisePropertyChanged(nameof(OwnerImageUrl));
            }
        }
        #endregion


        /// <summary>
        /// The Command wraps an async lambda, so Execute returns as soon as ConfirmAsync reaches
        /// its first await. Repeat taps are held off by IsPressEnabled, not by the command.
        /// </summary>
        public BookingSummaryPageModel()
        {
            ConfirmCommand = new Command(async () => await ConfirmAsync());
        }

        private ICommand _confirmCommand;
        private string _collectRemarks;
        private string _returnRemarks;
        private bool _isCollectRemarksVisible;
        private bool _isReturnRemarksVisible;
        private string _collectMethod;
        private string _returnMethod;
        private string _collectAddress;
        private string _returnAddress;
        private string _plateNumber;
        private string _carDisplayName;
        private DateTime _startTime;
        private DateTime _endTime;
        private string _carCoverPhotoUrl;
        private string _ownerInitialName;
        private string _ownerImageUrl;

        /// <summary>
        /// The request passed in through Init; ConfirmAsync mutates and forwards this same
        /// instance.
        /// </summary>
        AddCarRentalRequestDTO _dto;
        public override void Init(object initData)
        {
            base.Init(initData);

            // Any other initData type leaves every property at its default and _dto unset.
            if (initData is AddCarRentalRequestDTO dto)
            {
                _dto = dto;

                PlateNumber = _dto.PlateNumber;
                CarDisplayName = _dto.CarDisplayName;
                // SpecifyKind relabels the value as UTC without shifting it, whatever Kind it
                // arrived with, and ToLocalTime then applies the device offset. For example, 02:00
                // becomes 10:00 on a device at UTC+8.
                StartTime = DateTime.SpecifyKind(_dto.StartTime, DateTimeKind.Utc).ToLocalTime();
                EndTime = DateTime.SpecifyKind(_dto.EndTime, DateTimeKind.Utc).ToLocalTime();

                this.CarCoverPhotoUrl = dto.CarCoverPhotoUrl;
                this.OwnerInitialName = dto.OwnerInitialName;
                // A null or empty profile image URL falls back to the literal "ic_round_profile".
                this.OwnerImageUrl = string.IsNullOrEmpty(dto.OwnerProfileImageUrl) ? "ic_round_profile" : dto.OwnerProfileImageUrl;

                // Any PickupMethod other than SelfPickup is labelled "Car Delivery", and its
                // address comes from CustomerReceiveCarLocation instead of CarAddress. That
                // location must be non-null for such requests, or reading .Address throws
                // NullReferenceException.
                CollectMethod = dto.PickupMethod == CarPickupMethod.SelfPickup ? "Self Pick-up" : "Car Delivery";
                CollectAddress = dto.PickupMethod == CarPickupMethod.SelfPickup ? _dto.CarAddress : _dto.CustomerReceiveCarLocation.Address;
                // The return side mirrors the pickup side, using ReturnMethod, "Self Return" and
                // CustomerReturnCarLocation.
                ReturnMethod = dto.ReturnMethod == CarPickupMethod.SelfPickup ? "Self Return" : "Car Delivery";
                ReturnAddress = dto.ReturnMethod == CarPickupMethod.SelfPickup ? _dto.CarAddress : _dto.CustomerReturnCarLocation.Address;

                // A remarks field is shown only for a leg that uses Delivery. A hidden field's
                // text is still copied into the DTO on confirm.
                this.IsCollectRemarksVisible = dto.PickupMethod == CarPickupMethod.Delivery;
                this.IsReturnRemarksVisible = dto.ReturnMethod == CarPickupMethod.Delivery;
               
            }
        }

        /// <summary>
        /// Copies the remarks into the DTO and opens the payment page.
        /// </summary>
        async Task ConfirmAsync()
        {
            // IsPressEnabled blocks re-entry while a navigation is in flight, so a double tap
            // pushes the payment page only once. The flag is set back to true after the awaited
            // push completes.
            if (!IsPressEnabled) return;

            IsPressEnabled = false;

            // The remarks must be written before the push, because PaymentDetailsPageModel
            // receives this same DTO as its init data.
            _dto.ReceiveRemarks = this.CollectRemarks;
            _dto.ReturnRemarks = this.ReturnRemarks;

            await CoreMethods.PushPageModel<PaymentDetailsPageModel>(_dto);
            IsPressEnabled = true;
        }
    }
}
