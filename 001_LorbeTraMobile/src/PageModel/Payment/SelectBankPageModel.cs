/*
 * Shows a list of banks and returns the one the user chooses to the previous page. The list comes
 * from Utils.GetAllBankViewModel on the first appearance only. Any bank passed in through Init is
 * then marked selected by matching Name. SelectBankCommand pops back with SelectedBank as the
 * result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Payment;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Payment.Enum;
using Xamarin.Forms;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class SelectBankPageModel : BasePageModel
    {
        private ICommand _getBanks;
        private ICommand _selectBank;
        private ObservableCollection<BankViewModel> _banks = new ObservableCollection<BankViewModel>();
        private BankViewModel _selectedBank;
        /// <summary>
        /// The bank passed in by the caller; it starts as a blank BankViewModel and Init replaces
        /// it when initData is a BankViewModel.
        /// </summary>
        private BankViewModel _bank = new BankViewModel();
        /// <summary>
        /// Starts true so the view shows refreshing before the first load.
        /// </summary>
        private bool _isRefreshing = true;

        public ICommand GetBanksCommand
        {
            get => _getBanks;
            set
            {
                // Don't run if same value
                if (Equals(_getBanks, value))
                {
                    return;
                }

                _getBanks = value;
                RaisePropertyChanged("GetBanksCommand");
            }
        }

        public ICommand SelectBankCommand
        {
            get => _selectBank;
            set
            {
                // Don't run if same value
                if (Equals(_selectBank, value))
                {
                    return;
                }

                _selectBank = value;
                RaisePropertyChanged("SelectBankCommand");
            }
        }

        public ObservableCollection<BankViewModel> Banks
        {
            get => _banks;
            set
            {
                // Don't run if same value
                if (Equals(Banks, value))
                {
                    return;
                }

                _banks = value;
                RaisePropertyChanged("Banks");
            }
        }

        public BankViewModel SelectedBank
        {
            get => _selectedBank;
            set
            {
                // Don't run if same value
                if (Equals(_selectedBank, value))
                {
                    return;
                }

                _selectedBank = value;
                RaisePropertyChanged("SelectedBank");
            }
        }

        public BankViewModel Bank
        {
            get => _bank;
            set
            {
                // Don't run if same value
                if (Equals(_bank, value))
                {
                    return;
                }

                _bank = value;
                RaisePropertyChanged("Bank");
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
                RaisePropertyChanged("IsRefreshing");
            }
        }

        public SelectBankPageModel()
        {
            GetBanksCommand = new Command(() =>
            {
                GetBanks();
            });
            SelectBankCommand = new Command(async () =>
            {
                await SelectBankAsync();
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is BankViewModel bankViewModel)
            {
                Bank = bankViewModel;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                // The command body is synchronous, so Banks is already filled when the next step
                // marks the current bank.
                GetBanksCommand.Execute(null);

                if (Bank != null)
                {
                    // Matches by Name, so every entry with that name is marked.
                    this.Banks.Where(x => x.Name == Bank.Name).ToList().ForEach(x => x.IsSelected = true);
                }

                // Clearing the flag means later appearances keep the loaded list and its marks.
                IsFirstLoad = false;
            }
        }

        private async System.Threading.Tasks.Task SelectBankAsync()
        {
            // The command does nothing until a bank is chosen.
            if (SelectedBank == null)
                return;

            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // The chosen bank is the result the previous page model receives from the pop.
            await CoreMethods.PopPageModel(SelectedBank);

            IsPressEnabled = true;

            // Reset after the pop, so a later run returns early until a new bank is chosen.
            SelectedBank = null;
        }

        private void GetBanks()
        {
            Banks.Clear();

            IsRefreshing = true;
            // Assigning a new collection instance makes the setter raise the Banks change for the
            // view; the Clear above empties the old instance first.
            this.Banks = new ObservableCollection<BankViewModel>(Utils.GetAllBankViewModel());
            IsRefreshing = false;
        }
    }
}
