/*
 * Shows a fixed list of e-wallets for the user to pick from and hands the choice back to the
 * calling page. On its first appearance the page fills the list. It then marks the entry whose
 * name matches the wallet passed in through Init. Choosing an entry pops the page with that wallet
 * as return data.
 */
using FreshMvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Enum.ipay88;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class SelectEWalletPageModel : BasePageModel
    {
        public SelectEWalletPageModel()
        {
            GetEWalletsCommand = new Command(() => GetEWallets());
            SelectEWalletCommand = new Command(async () => await SelectEWalletAsync());
        }

        private ICommand _getEWalletsCommand;
        /// <summary>
        /// The bound collection is cleared and refilled in place rather than replaced, so the view
        /// keeps the same instance.
        /// </summary>
        private ObservableCollection<EWalletViewModel> _eWallets = new ObservableCollection<EWalletViewModel>();
        private EWalletViewModel _selectedEWallet = new EWalletViewModel();
        /// <summary>
        /// The wallet passed in by the caller. It is used only to mark the matching list entry.
        /// SelectedEWallet is the user's new pick that is sent back.
        /// </summary>
        private EWalletViewModel _eWallet = new EWalletViewModel();
        private ICommand _selectEWalletCommand;
        private bool _isRefreshing = true;

        public ICommand GetEWalletsCommand
        {
            get => _getEWalletsCommand;
            set
            {
                if (Equals(_getEWalletsCommand, value))
                {
                    return;
                }
                _getEWalletsCommand = value;
                RaisePropertyChanged(nameof(GetEWalletsCommand));
            }
        }

        public ICommand SelectEWalletCommand
        {
            get => _selectEWalletCommand;
            set
            {
                if (Equals(_selectEWalletCommand, value))
                {
                    return;
                }
                _selectEWalletCommand = value;
                RaisePropertyChanged(nameof(SelectEWalletCommand));
            }
        }

        public ObservableCollection<EWalletViewModel> EWallets
        {
            get => _eWallets;
            set
            {
                if (Equals(_eWallets, value))
                {
                    return;
                }
                _eWallets = value;
                RaisePropertyChanged(nameof(EWallets));
            }
        }

        public EWalletViewModel SelectedEWallet
        {
            get => _selectedEWallet;
            set
            {
                if (Equals(_selectedEWallet, value))
                {
                    return;
                }
                _selectedEWallet = value;
                RaisePropertyChanged(nameof(SelectedEWallet));
            }
        }

        public EWalletViewModel EWallet
        {
            get => _eWallet;
            set
            {
                if (Equals(_eWallet, value))
                {
                    return;
                }
                _eWallet = value;
                RaisePropertyChanged(nameof(EWallet));
            }
        }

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

        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData is EWalletViewModel wallet)
            {
                EWallet = wallet;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (IsFirstLoad)
            {
                // This command wraps a synchronous method, so the list is already filled when the
                // matching below runs.
                GetEWalletsCommand.Execute(null);
                if (EWallet != null)
                {
                    // Entries are matched by Name because GetEWallets creates new instances; the
                    // passed-in object is never itself in the list.
                    EWallets.Where(x => x.Name == EWallet.Name).ToList().ForEach(x => x.IsSelected = true);
                }
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// Sends the picked wallet to the previous page through PopPageModel, then sets the
        /// selection to null. The null check at the top stops any later call until a new item is
        /// picked.
        /// </summary>
        private async Task SelectEWalletAsync()
        {
            if (SelectedEWallet == null)
            {
                return;
            }
            if (!IsPressEnabled)
            {
                return;
            }
            IsPressEnabled = false;
            await CoreMethods.PopPageModel(SelectedEWallet);
            IsPressEnabled = true;
            SelectedEWallet = null;
        }


        /// <summary>
        /// Builds the list from four entries written in code. IsRefreshing is raised before the
        /// fill and lowered after it. Its field starts as true, so a loading state shows until the
        /// first fill ends.
        /// </summary>
        private void GetEWallets()
        {
            EWallets.Clear();
            IsRefreshing = true;
            EWallets.Add(new EWalletViewModel() { Logo = "ic_tng", Name = "Touch n Go", iPay88PaymentIdEnum = iPay88PaymentIdEnum.TNG });
            EWallets.Add(new EWalletViewModel() { Logo = "ic_grab_pay", Name = "Grab Pay", iPay88PaymentIdEnum = iPay88PaymentIdEnum.Grab });
            EWallets.Add(new EWalletViewModel() { Logo = "ic_shopee_pay", Name = "Shopee Pay", iPay88PaymentIdEnum = iPay88PaymentIdEnum.ShopeePay });
            EWallets.Add(new EWalletViewModel() { Logo = "ic_boost", Name = "Boost", iPay88PaymentIdEnum = iPay88PaymentIdEnum.Boost });
            IsRefreshing = false;
        }

    }
}
