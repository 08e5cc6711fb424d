/*
 * Shows one voucher received on navigation and lets the user redeem it through the voucher
 * service. Init stores the incoming VoucherViewModel as SelectedVoucher, and the redeem command
 * sends that voucher's Id. When the service returns true, a success alert is shown and the page is
 * popped. IsPressEnabled keeps repeated taps from sending overlapping redeem requests.
 */
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Voucher
{
    public class VoucherDetailsPageModel : BasePageModel
    {
        private readonly IVoucherService _voucherService;
        #region Commands

        private ICommand redeemVoucherCommand;
        #endregion

        #region Property

        public ICommand RedeemVoucherCommand
        {
            get { return redeemVoucherCommand; }
            set
            {
                if (object.Equals(redeemVoucherCommand, value)) return;

                redeemVoucherCommand = value;
                RaisePropertyChanged("RedeemVoucherCommand");
            }
        }

        private VoucherViewModel mSelectedVoucher;

        public VoucherViewModel SelectedVoucher
        {
            get { return mSelectedVoucher; }
            set
            {
                if (object.Equals(mSelectedVoucher, value)) return;

                mSelectedVoucher = value;
                RaisePropertyChanged("SelectedVoucher");
            }
        }
        #endregion
        public VoucherDetailsPageModel(IVoucherService voucherService)
        {
            _voucherService = voucherService;
            RedeemVoucherCommand = new Command(async () => await RedeemVoucherAsync());
        }

        /// <summary>
        /// Any argument that is not a VoucherViewModel, including null, leaves SelectedVoucher
        /// unchanged, so it stays null when nothing usable was passed.
        /// </summary>
        public override void Init(object voucherModel)
        {
            if (voucherModel != null)
            {
                var voucher = voucherModel as VoucherViewModel;
                if (voucher != null)
                {
                    SelectedVoucher = voucher;
                }
            }
        }

        async System.Threading.Tasks.Task RedeemVoucherAsync()
        {
            // IsPressEnabled is cleared before the await, so a second tap during the request
            // returns at once. It is set again after the call whether the service returned true or
            // false, so a false result leaves the page open and the command usable.
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            if (await _voucherService.RedeemVoucher(SelectedVoucher.Id))
            {
                Utils.ShowAlert(AppResources.Success, AppResources.VoucherRedeemSuccess);
                await CoreMethods.PopPageModel(true, false, true);
            }

            IsPressEnabled = true;
        }
    }
}
