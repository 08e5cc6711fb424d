/*
 * Drives a two-tab promotions screen. One tab shows the user's wallet vouchers in Vouchers; the
 * other shows public vouchers the user can redeem in RedeemableVouchers. On the first appearance
 * it loads both lists, wallet first. Each load clears the bound list, sets its tab's state to
 * Loading, fetches DTOs from IVoucherService and maps them into VoucherViewModel items. Once the
 * items are in place, the state becomes Empty or None. The public list is also copied into
 * FullRedeemableVouchers, and searches by code filter that copy. IsPressEnabled guards search and
 * navigation against repeated taps. A true result returned from a popped page reloads the public
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.DTO.Voucher;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.Forms;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Voucher;

namespace LorbeTra.Mobile.PageModel.Voucher
{
    public class AllPromotionsPageModel : BasePageModel
    {
        private readonly IVoucherService _voucherService;

        #region Constructor
        public AllPromotionsPageModel(IVoucherService voucherService)
        {
            _voucherService = voucherService;
            RefreshCommand = new Command(async () => await RefreshAsync());
            LoadAllVouchersCommand = new Command(async () => await LoadAllVouchersAsync());
            LoadRedeemVoucherCommand = new Command(async () => await LoadRedeemVoucherAsync());
            LoadMyromosCommand = new Command(async () => await LoadMyromosAsync());
            RefreshVoucherCommand = new Command(async () => await RefreshVoucherAsync());
            ApplyVoucherCommand = new Command(async () => await ApplyVoucherAsync());
            // The parameter is cast directly. A null parameter passes through as null, while an
            // object of any other type throws InvalidCastException inside the async lambda.
            RedeemVoucherCommand = new Command(async (voucher) => await RedeemVoucherAsync((VoucherViewModel)voucher));
            GoVoucherDetailsPageCommand = new Command(async (voucher) => await GoVoucherDetailsPageAsync((VoucherViewModel)voucher));

            SearchVoucherCommand = new Command(async () => await SearchVoucherAsync());
        }
        #endregion
        #region Command
        private ICommand _loadMyromosCommand;
        public ICommand LoadMyromosCommand
        {
            get => _loadMyromosCommand;
            set
            {
                if (object.Equals(_loadMyromosCommand, value))
                    return;

                _loadMyromosCommand = value;
                RaisePropertyChanged(nameof(LoadMyromosCommand));
            }
        }
        private ICommand _loadAllVouchersCommand;
        public ICommand LoadAllVouchersCommand
        {
            get => _loadAllVouchersCommand;
            set
            {
                if (object.Equals(_loadAllVouchersCommand, value))
                    return;

                _loadAllVouchersCommand = value;
                RaisePropertyChanged(nameof(LoadAllVouchersCommand));
            }
        }

        private ICommand _loadRedeemVoucherCommand;
        public ICommand LoadRedeemVoucherCommand
        {
            get => _loadRedeemVoucherCommand;
            set
            {
                if (object.Equals(_loadRedeemVoucherCommand, value))
                    return;

                _loadRedeemVoucherCommand = value;
                RaisePropertyChanged(nameof(LoadRedeemVoucherCommand));
            }
        }

        private ICommand _refreshVoucherCommand;
        public ICommand RefreshVoucherCommand
        {
            get => _refreshVoucherCommand;
            set
            {
                if (object.Equals(_refreshVoucherCommand, value))
                    return;

                _refreshVoucherCommand = value;
                RaisePropertyChanged(nameof(RefreshVoucherCommand));
            }
        }

        private ICommand _applyVoucherCommand;
        public ICommand ApplyVoucherCommand
        {
            get => _applyVoucherCommand;
            set
            {
                if (object.Equals(_applyVoucherCommand, value))
                    return;

                _applyVoucherCommand = value;
                RaisePropertyChanged(nameof(ApplyVoucherCommand));
            }
        }

        private ICommand _redeemVoucherCommand;
        public ICommand RedeemVoucherCommand
        {
            get => _redeemVoucherCommand;
            set
            {
                if (object.Equals(_redeemVoucherCommand, value))
                    return;

                _redeemVoucherCommand = value;
                RaisePropertyChanged(nameof(RedeemVoucherCommand));
            }
        }

        private ICommand _goVoucherDetailsPageCommand;
        public ICommand GoVoucherDetailsPageCommand
        {
            get => _goVoucherDetailsPageCommand;
            set
            {
                if (object.Equals(_goVoucherDetailsPageCommand, value))
                    return;

                _goVoucherDetailsPageCommand = value;
                RaisePropertyChanged(nameof(GoVoucherDetailsPageCommand));
            }
        }

        private ICommand _searchVoucherCommand;
        public ICommand SearchVoucherCommand
        {
            get => _searchVoucherCommand;
            set
            {
                if (object.Equals(_searchVoucherCommand, value))
                    return;

                _searchVoucherCommand = value;
                RaisePropertyChanged(nameof(SearchVoucherCommand));
            }
        }

        private ICommand _refreshCommand;
        public ICommand RefreshCommand
        {
            get => _refreshCommand;
            set
            {
                if (object.Equals(_refreshCommand, value))
                    return;

                _refreshCommand = value;
                RaisePropertyChanged(nameof(RefreshCommand));
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Holds the wallet tab's vouchers. Each load first clears the current collection and then
        /// swaps in a new instance. Because the setter compares references, the swap always raises
        /// PropertyChanged.
        /// </summary>
        private ObservableCollection<VoucherViewModel> _vouchers = new ObservableCollection<VoucherViewModel>();
        public ObservableCollection<VoucherViewModel> Vouchers
        {
            get => _vouchers;
            set
            {
                if (object.Equals(Vouchers, value))
                    return;

                _vouchers = value;

                RaisePropertyChanged(nameof(Vouchers));
            }
        }

        private ObservableCollection<VoucherViewModel> _redeemableVoucher = new ObservableCollection<VoucherViewModel>();
        public ObservableCollection<VoucherViewModel> RedeemableVouchers
        {
            get => _redeemableVoucher;
            set
            {
                if (object.Equals(RedeemableVouchers, value))
                    return;

                _redeemableVoucher = value;

                RaisePropertyChanged(nameof(RedeemableVouchers));
            }
        }

        /// <summary>
        /// Holds the unfiltered copy of the public list. SearchVoucherAsync rebuilds
        /// RedeemableVouchers from it, so narrowing a search never loses items. Only
        /// LoadRedeemVoucherAsync replaces it.
        /// </summary>
        private ObservableCollection<VoucherViewModel> _fullRedeemableVouchers = new ObservableCollection<VoucherViewModel>();
        public ObservableCollection<VoucherViewModel> FullRedeemableVouchers
        {
            get => _fullRedeemableVouchers;
            set
            {
                if (object.Equals(FullRedeemableVouchers, value))
                    return;

                _fullRedeemableVouchers = value;

                RaisePropertyChanged(nameof(FullRedeemableVouchers));
            }
        }


        /// <summary>
        /// Starts true, so a bound refresh indicator shows before the first load. The combined load
        /// and the wallet refresh clear it when they finish.
        /// </summary>
        private bool _isRefreshing = true;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        private State _myVoucherState;

        public State MyVoucherState
        {
            get => _myVoucherState;
            set
            {
                if (_myVoucherState == value)
                {
                    return;
                }

                _myVoucherState = value;
                RaisePropertyChanged(nameof(MyVoucherState));
            }
        }

        private State _redeemableVoucherState;

        public State RedeemableVoucherState
        {
            get => _redeemableVoucherState;
            set
            {
                if (_redeemableVoucherState == value)
                {
                    return;
                }

                _redeemableVoucherState = value;
                RaisePropertyChanged(nameof(RedeemableVoucherState));
            }
        }
        private string _code;
        public string Code
        {
            get => _code;
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                    return;

                _code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }
        #endregion

        #region Methods
        async Task SearchVoucherAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            // An empty or null Code returns without touching RedeemableVouchers, so the list keeps
            // the result of the previous search.
            if (string.IsNullOrEmpty(Code))
            {
                return;
            }

            IsPressEnabled = false;

            // The match is a case-insensitive substring test on the voucher code. For example,
            // Code "sum" lowercases to "sum" and matches a voucher coded "SUMMER10", whose
            // lowercase form "summer10" contains it.
            var q = FullRedeemableVouchers.Where(x => x.Code.ToLower().Contains(Code.ToLower()));
            RedeemableVouchers = new ObservableCollection<VoucherViewModel>(q);

            IsPressEnabled = true;

        }
        async Task RefreshAsync()
        {
            if (HasInternetAccess)
            {
                // The promotions tab decides what to reload: index 0 reloads the wallet list, and
                // any other index reloads the public list. Only the visible tab's data is fetched.
                if ((CurrentPage as AllPromotionsPage)._promoTab.SelectedIndex == 0)
                {
                    await LoadMyromosAsync();
                }
                else
                {
                    await LoadRedeemVoucherAsync();
                }
            }
            else
            {
                // Offline, IsLoading is cleared and a toast is shown instead of calling the
                // service.
                IsLoading = false;
                ShowInternetIssue();
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                // Execute returns at the command's first await, so IsFirstLoad becomes false
                // before loading ends. Later appearances therefore never repeat this load.
                LoadAllVouchersCommand.Execute(null);
                IsFirstLoad = false;
            }

        }
        async Task LoadAllVouchersAsync()
        {
            IsRefreshing = true;
            // The loads run one after the other, so IsRefreshing stays true until both the wallet
            // list and the public list are done.
            await LoadMyromosAsync();
            await LoadRedeemVoucherAsync();
            IsRefreshing = false;

        }
        async Task LoadRedeemVoucherAsync()
        {
            // Clearing the currently bound collection empties the tab while the request runs. The
            // collection is replaced once the results arrive.
            RedeemableVouchers.Clear();
            RedeemableVoucherState = Enum.State.Loading;

            var voucherDTOs = await _voucherService.GetAllPublicVouhcer();

            List<VoucherViewModel> redeemableVouchers = new List<VoucherViewModel>();

            foreach (VoucherDTO info in voucherDTOs)
            {
                var redeemVoucher = ConvertDTOToViewModel(info);
                // Every voucher from the public list is flagged NewVoucher. Wallet vouchers keep
                // the default value set by ConvertDTOToViewModel.
                redeemVoucher.NewVoucher = true;
                redeemableVouchers.Add(redeemVoucher);
            }

            // Two separate collections are built from the same items. Filtering RedeemableVouchers
            // leaves FullRedeemableVouchers intact, and both lists share the same VoucherViewModel
            // instances.
            RedeemableVouchers = new ObservableCollection<VoucherViewModel>(redeemableVouchers);
            FullRedeemableVouchers = new ObservableCollection<VoucherViewModel>(redeemableVouchers);
            // A service result with zero vouchers gives State.Empty. Any items give State.None,
            // which clears the Loading state set above.
            if (RedeemableVouchers == null || RedeemableVouchers.Count == 0)
                RedeemableVoucherState = State.Empty;
            else
                RedeemableVoucherState = State.None;

        }

        async Task LoadMyromosAsync()
        {
            Vouchers.Clear();
            MyVoucherState = State.Loading;

            var voucherDTOs = await _voucherService.GetUserWalletVoucher(); ;

            List<VoucherViewModel> myVouchers = new List<VoucherViewModel>();

            foreach (VoucherDTO info in voucherDTOs)
            {
                var myVoucher = ConvertDTOToViewModel(info);
                myVouchers.Add(myVoucher);
            }


            Vouchers = new ObservableCollection<VoucherViewModel>(myVouchers);

            if (Vouchers == null || Vouchers.Count == 0)
                MyVoucherState = State.Empty;
            else
                MyVoucherState = State.None;

        }
        /// <summary>
        /// Reloads only the wallet tab and wraps the load in IsRefreshing for a pull-to-refresh
        /// indicator.
        /// </summary>
        async Task RefreshVoucherAsync()
        {
            IsRefreshing = true;
            await LoadMyromosAsync();
            IsRefreshing = false;

        }
        async Task ApplyVoucherAsync()
        {
            // Applying a voucher simply pops this page (not modal, animated). No voucher is passed
            // back from here.
            await CoreMethods.PopPageModel(false, true);
        }
        async Task RedeemVoucherAsync(VoucherViewModel voucher)
        {
            if (voucher != null)
            {
                // A null voucher is ignored. When the service reports failure, the list stays
                // unchanged and no message is shown.
                bool success = await _voucherService.RedeemVoucher(voucher.Id);
                if (success)
                {
                    // On success the voucher is removed from the displayed redeemable list and a
                    // success alert is shown.
                    RedeemableVouchers.Remove(voucher);
                    Utils.ShowAlert(AppResources.Success, AppResources.VoucherRedeemSuccess);
                }
            }
        }
        async Task GoVoucherDetailsPageAsync(VoucherViewModel voucher)
        {

            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // The voucher becomes the details page model's init data. IsPressEnabled is restored
            // only after the push completes, so taps during the transition are ignored.
            await CoreMethods.PushPageModel<VoucherDetailsPageModel>(voucher);

            IsPressEnabled = true;
        }

        VoucherViewModel ConvertDTOToViewModel(VoucherDTO v)
        {
            // This is a field-by-field copy. NewVoucher is left at its default, and callers set it
            // where needed.
            return new VoucherViewModel()
            {
                Id = v.Id,
                Title = v.Title,
                Tnc = v.TNC,
                ExpiredDate = v.EndTime,
                ShortDesc = v.ShortDesc,
                FullDesc = v.FullDesc,
                Code = v.Code,
                ImageUrl = v.CoverPhotoUrl,
                DiscountValue = v.DiscountValue,
                IsPercentage = v.IsPencentage,
                MaxDiscountValue = v.MaxDiscountValue,
                MinSpendValue = v.MinSpendValue,
            };

        }
        #endregion

        /// <summary>
        /// FreshMvvm calls this when a page pushed from here is popped with data. Only a boxed bool
        /// equal to true reloads the public voucher list, and any other value or type is ignored.
        /// </summary>
        public override void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);

            if (returnedData is bool)
            {
                bool isSuccess = (bool)returnedData;
                if (isSuccess)
                {
                    LoadRedeemVoucherCommand.Execute(null);
                }
            }
        }
    }
}
