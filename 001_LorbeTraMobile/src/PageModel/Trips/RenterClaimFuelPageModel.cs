/*
 * Lets a renter claim fuel costs for a rental request. The receipt is photographed with
 * UploadPhotoCommand, the litres, price per litre and total are entered through bound properties,
 * and SubmitClaimCommand sends them in one SubmitClaimDTO through IRenterService. The request id
 * comes from Init as an int. A successful submit resets the entered values and the stored receipt
 * file; a failed one keeps them for another attempt.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.DTO.Rental;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class RenterClaimFuelPageModel : BasePageModel
    {
        private readonly IRenterService _renterService;
        private ICommand _uploadPhotoCommand;
        private ICommand _submitClaimCommand;
        private ImageSource _receiptImageSource;
        /// <summary>
        /// Null means not entered. Both Litre and PricePerLitre must be set before a submit is
        /// accepted.
        /// </summary>
        private double? _litre;
        private decimal? _pricePerLitre;

        public ICommand UploadPhotoCommand
        {
            get => _uploadPhotoCommand;
            set
            {
                if (Equals(UploadPhotoCommand, value))
                    return;

                _uploadPhotoCommand = value;
                RaisePropertyChanged(nameof(UploadPhotoCommand));
            }
        }

        public ICommand SubmitClaimCommand
        {
            get => _submitClaimCommand;
            set
            {
                if (Equals(SubmitClaimCommand, value))
                    return;

                _submitClaimCommand = value;
                RaisePropertyChanged(nameof(SubmitClaimCommand));
            }
        }

        public ImageSource ReceiptImageSource
        {
            get => _receiptImageSource;
            set
            {
                if (Equals(_receiptImageSource, value))
                {
                    return;
                }

                _receiptImageSource = value;
                RaisePropertyChanged(nameof(ReceiptImageSource));
            }
        }

        public double? Litre
        {
            get => _litre;
            set
            {
                if (Equals(Litre, value))
                    return;

                _litre = value;
                RaisePropertyChanged(nameof(Litre));
            }
        }

        public decimal? PricePerLitre
        {
            get => _pricePerLitre;
            set
            {
                if (Equals(PricePerLitre, value))
                    return;

                _pricePerLitre = value;
                RaisePropertyChanged(nameof(PricePerLitre));
            }
        }

        /// <summary>
        /// The total is held as text and parsed with decimal.TryParse on submit, using the current
        /// culture. A non-numeric value is rejected with an alert.
        /// </summary>
        public string TotalClaim
        {
            get => _totalClaim;
            set
            {
                if (string.Equals(_totalClaim, value, StringComparison.Ordinal))
                {
                    return;
                }

                _totalClaim = value;
                RaisePropertyChanged(nameof(TotalClaim));
            }
        }

        private MediaFile _receiptMediaFile;
        /// <summary>
        /// Stays 0 when Init gets anything other than an int.
        /// </summary>
        private int _rentalRequestId;
        /// <summary>
        /// Starts as "0", which parses, so the total check rejects only text that is not a number.
        /// </summary>
        private string _totalClaim = "0";

        public RenterClaimFuelPageModel(IRenterService renterService)
        {
            _renterService = renterService;

            UploadPhotoCommand = new Command(async () => await UploadPhotoAsync());

            SubmitClaimCommand = new Command(async () => await SubmitClaimAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is int rentalRequestId)
            {
                _rentalRequestId = rentalRequestId;
            }
        }

        private async Task SubmitClaimAsync()
        {
            // The press guard is checked first, but the flag is cleared only after validation, so
            // a failed check leaves the button enabled.
            if (!IsPressEnabled)
                return;

            if (_receiptMediaFile == null)
            {
                Utils.ShowAlert("Error", AppResources.ReceiptPhotoIsRequired);
                return;
            }

            if (PricePerLitre == null || Litre == null)
            {
                Utils.ShowAlert("Error", AppResources.PleaseFillUpAllInfo);
                return;
            }

            // Example: "15" parses to 15 and is sent as entered. It is not compared with Litre
            // times PricePerLitre.
            if (!decimal.TryParse(TotalClaim, out var totalClaim))
            {
                Utils.ShowAlert("Error", AppResources.PleaseFillUpAllInfo);
                return;
            }

            IsPressEnabled = false;

            var submitClaimDTO = new SubmitClaimDTO();
            submitClaimDTO.CarRentalRequestId = _rentalRequestId;
            submitClaimDTO.TotalClaim = totalClaim;
            submitClaimDTO.PricePerLitre = PricePerLitre.Value;
            submitClaimDTO.Litre = Litre.Value;
            // The photo is sent as a fresh rotated stream read from the stored file, separate from
            // any stream the preview opened.
            submitClaimDTO.Photo = _receiptMediaFile.GetStreamWithImageRotatedForExternalStorage();

            var isSubmitSuccess = await _renterService.SubmitFuelClaim(submitClaimDTO);

            // A false result shows no message and keeps every field, so the user can retry with
            // the same values.
            if (isSubmitSuccess)
            {
                Utils.ShowAlert("Success", AppResources.FuelClaimSubmitted);

                // With the stored file cleared, the next submit fails the receipt check until a
                // new photo is taken, and Litre and PricePerLitre must be entered again.
                _receiptMediaFile = null;
                TotalClaim = "0";
                PricePerLitre = null;
                Litre = null;
            }

            IsPressEnabled = true;
        }

        private async Task UploadPhotoAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // A null result leaves any earlier receipt in place.
            var mediaFile = await Utils.TakePhotoAsync(false);

            if (mediaFile != null)
            {
                _receiptMediaFile = mediaFile;
                // The preview reads its own stream through the factory each time it is loaded.
                ReceiptImageSource = ImageSource.FromStream(() => mediaFile.GetStreamWithImageRotatedForExternalStorage());
            }

            IsPressEnabled = true;
        }
    }
}
