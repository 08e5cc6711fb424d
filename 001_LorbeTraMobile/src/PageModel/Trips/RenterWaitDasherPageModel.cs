using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.PageModel.Rental;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Trips
{
    /// <summary>
    /// Shown while the renter waits for the dasher. Scanning the dasher's QR code confirms the
    /// pickup and opens the damage photo step.
    /// </summary>
    public class RenterWaitDasherPageModel : BasePageModel
    {
        readonly ISharedService _sharedService;
        readonly IRenterService _renterService;

        ICommand _callDasherCommand;
        ICommand _scanDasherQrCommand;
        ICommand _reportLateOrNoArriveCommand;

        TripViewModel _vm;

        #region Properties
        /// <summary>
        /// Gets or sets the call dasher command.
        /// </summary>
        /// <value>The call dasher command.</value>
        public ICommand CallDasherCommand
        {
            get => _callDasherCommand;
            set
            {
                if (Equals(_callDasherCommand, value))
                {
                    return;
                }

                _callDasherCommand = value;
                RaisePropertyChanged(nameof(CallDasherCommand));
            }
        }

        /// <summary>
        /// Gets or sets the scan dasher qr command.
        /// </summary>
        /// <value>The scan dasher qr command.</value>
        public ICommand ScanDasherQrCommand
        {
            get => _scanDasherQrCommand;
            set
            {
                if (Equals(_scanDasherQrCommand, value))
                {
                    return;
                }

                _scanDasherQrCommand = value;
                RaisePropertyChanged(nameof(ScanDasherQrCommand));
            }
        }

        /// <summary>
        /// Gets or sets the report the late or no arrive command.
        /// </summary>
        /// <value>The report the late or no arrive command.</value>
        public ICommand ReportLateOrNoArriveCommand
        {
            get => _reportLateOrNoArriveCommand;
            set
            {
                if (Equals(_reportLateOrNoArriveCommand, value))
                {
                    return;
                }

                _reportLateOrNoArriveCommand = value;
                RaisePropertyChanged(nameof(ReportLateOrNoArriveCommand));
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RenterWaitDasherPageModel"/> class.
        /// </summary>
        public RenterWaitDasherPageModel(ISharedService sharedService, IRenterService renterService)
        {
            _sharedService = sharedService;
            _renterService = renterService;
            CallDasherCommand = new Command(() => CallDasher());
            ScanDasherQrCommand = new Command(async () => await ScanDasherQrAsync());
            ReportLateOrNoArriveCommand = new Command(async () => await ReportLateOrNoArriveAsync());
        }

        #region Overriden Methods
        /// <summary>
        /// Inits the Page with the specified initData.
        /// </summary>
        /// <param name="initData">Init data.</param>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is TripViewModel viewModel)
            {
                _vm = viewModel;
            }
        }
        #endregion

        /// <summary>
        /// The support value is opened as a browser link. A null or empty result does nothing.
        /// </summary>
        async Task ReportLateOrNoArriveAsync()
        {
            var supportLink = await _sharedService.GetRenterSupportNumber(_vm.CarRentalRequestId);
            if (!string.IsNullOrEmpty(supportLink))
            {
                await Browser.OpenAsync($"{supportLink}", BrowserLaunchMode.SystemPreferred);
            }
        }

        async Task ScanDasherQrAsync()
        {
            // Only the trip's own code confirms the pickup; a cancelled scan or another code does
            // nothing.
            var scanned = await Utils.ScanQRAsync();
            if (scanned != null && scanned.Text == _vm.QRCode)
            {
                var res = await _renterService.ConfirmRenterPickup(_vm.CarRentalRequestId);
                if (res)
                {
                    // The damage photo page takes the trip as its Rental.
                    await CoreMethods.PushPageModel<RenterUploadDamagedPhotoPageModel>(_vm);
                }
            }
        }

        void CallDasher()
        {
            // The number comes from the trip passed to Init, so Init must have received a
            // TripViewModel before the call command can be used.
            Utils.MakePhoneCall(_vm.DasherPhoneNumber);
        }
    }
}
