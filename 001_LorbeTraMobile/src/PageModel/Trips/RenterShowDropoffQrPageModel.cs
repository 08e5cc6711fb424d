/*
 * Shows the QR code the renter presents at drop-off, then moves on to the review step. Init keeps
 * the trip and turns its CarRentalRequestId into the QR text. ShowQrCodeCommand opens a popup that
 * renders that text. CompletedCommand wraps the trip in a ReviewPageViewModel and pushes the
 * review page. Both handlers share IsPressEnabled, so repeated taps are dropped while one is in
 * progress.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Page.Popup;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterShowDropOffQrPageModel : BasePageModel
    {
        ICommand _completedCommand;
        ICommand _showQrCodeCommand;
        /// <summary>
        /// QR text is the trip's request id as a string; for example, id 1234 gives "1234".
        /// </summary>
        string _qrValue;
        /// <summary>
        /// Trip from Init, handed on to the review page.
        /// </summary>
        TripViewModel _tripVm;

        /// <summary>
        /// Gets or sets the completed command.
        /// </summary>
        /// <value>The completed command.</value>
        public ICommand CompletedCommand
        {
            get => _completedCommand;
            set
            {
                if (Equals(_completedCommand, value))
                {
                    return;
                }

                _completedCommand = value;
                RaisePropertyChanged(nameof(CompletedCommand));
            }
        }

        /// <summary>
        /// Gets or sets the show qr code command.
        /// </summary>
        /// <value>The show qr code command.</value>
        public ICommand ShowQrCodeCommand
        {
            get => _showQrCodeCommand;
            set
            {
                if (Equals(_showQrCodeCommand, value))
                {
                    return;
                }

                _showQrCodeCommand = value;
                RaisePropertyChanged(nameof(ShowQrCodeCommand));
            }
        }

        /// <summary>
        /// Gets or sets the value of the qr.
        /// </summary>
        /// <value>The qr value.</value>
        public string QRValue
        {
            get => _qrValue;
            set
            {
                // Ordinal comparison, so PropertyChanged fires only when the text really changes.
                if (string.Equals(_qrValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _qrValue = value;
                RaisePropertyChanged(nameof(QRValue));
            }
        }

        public RenterShowDropOffQrPageModel()
        {
            CompletedCommand = new Xamarin.Forms.Command(async () => await CompletedAsync());
            ShowQrCodeCommand = new Xamarin.Forms.Command(async () => await ShowQrAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is TripViewModel trip)
            {
                _tripVm = trip;
                // QRValue only gets a value here, so the popup shows null if initData was not a
                // TripViewModel.
                QRValue = trip.CarRentalRequestId.ToString();
            }
        }

        async Task CompletedAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // The review page receives the trip inside a ReviewPageViewModel rather than the trip
            // itself.
            var reviewPageViewModel = new ReviewPageViewModel
            {
                TripViewModel = _tripVm
            };
           

            await CoreMethods.PushPageModel<RenterWriteReviewPageModel>(reviewPageViewModel, false, true);

            IsPressEnabled = true;
        }

        async Task ShowQrAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // The flag is re-enabled once the push call returns, not when the popup is closed.
            await PopupNavigation.Instance.PushAsync(new QrCodePopupPage(QRValue));

            IsPressEnabled = true;
        }
    }
}
