/*
 * Shows the user's payment cards and returns the one picked to the previous page, or opens the
 * add-payment-method page. The list is filled once, on first appearance, with two fixed entries,
 * the first of them pre-selected. Picking a card sets IsSelected on that card alone and pops back
 * with it as the result. IsPressEnabled guards both navigations against repeated taps.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Payment;
using LorbeTra.Mobile.ViewModel.Payment;
using LorbeTra.Mobile.ViewModel.Payment.Enum;
using Xamarin.Forms;


namespace LorbeTra.Mobile.PageModel.Payment
{
    public class SelectCardsPageModel : BasePageModel
    {
        private ICommand _getCards;
        private ICommand _selectCard;
        private ICommand _goAddCardCommand;
        private ObservableCollection<CardViewModel> _cards = new ObservableCollection<CardViewModel>();
        /// <summary>
        /// Starts as a blank CardViewModel rather than null; SelectCardAsync resets it to null
        /// after each pick.
        /// </summary>
        private CardViewModel _selectedCard = new CardViewModel();
        /// <summary>
        /// Stays true until GetCardsAsync finishes, so the view shows refreshing from the start.
        /// </summary>
        private bool _isRefreshing = true;

        public ICommand GetCardsCommand
        {
            get => _getCards;
            set
            {
                // Don't run if same value
                if (Equals(_getCards, value))
                {
                    return;
                }

                _getCards = value;
                RaisePropertyChanged("GetCardsCommand");
            }
        }

        public ICommand SelectCardCommand
        {
            get => _selectCard;
            set
            {
                // Don't run if same value
                if (Equals(_selectCard, value))
                {
                    return;
                }

                _selectCard = value;
                RaisePropertyChanged("SelectCardCommand");
            }
        }

        public ICommand GoAddCardCommand
        {
            get => _goAddCardCommand;
            set
            {
                // Don't run if same value
                if (Equals(_goAddCardCommand, value))
                {
                    return;
                }

                _goAddCardCommand = value;
                RaisePropertyChanged("GoAddCardCommand");
            }
        }

        public ObservableCollection<CardViewModel> Cards
        {
            get => _cards;
            set
            {
                // Don't run if same value
                if (Equals(Cards, value))
                {
                    return;
                }

                _cards = value;
                RaisePropertyChanged("Cards");
            }
        }

        public CardViewModel SelectedCard
        {
            get => _selectedCard;
            set
            {
                // Don't run if same value
                if (Equals(_selectedCard, value))
                {
                    return;
                }

                _selectedCard = value;
                RaisePropertyChanged("SelectedCard");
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

        public SelectCardsPageModel()
        {
            GetCardsCommand = new Command(async () =>
            {
                await GetCardsAsync();
            });
            SelectCardCommand = new Command(async () =>
            {
                await SelectCardAsync();
            });
            GoAddCardCommand = new Command(async () =>
            {
                await GoAddCardAsync();
            });
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if (IsFirstLoad)
            {
                // Runs only on the first appearance, so coming back from the add-card page keeps
                // the current list and selection.
                GetCardsCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        private async System.Threading.Tasks.Task GoAddCardAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }

            // Cleared before the push and restored after it, so a second tap during navigation
            // returns early.
            IsPressEnabled = false;

            await CoreMethods.PushPageModel<AddPaymentMethodPageModel>(true);

            IsPressEnabled = true;
        }

        /// <summary>
        /// Contains no await, so it completes synchronously inside the command; each run empties
        /// the list and rebuilds it.
        /// </summary>
        private async System.Threading.Tasks.Task GetCardsAsync()
        {
            Cards.Clear();

            // Fixed entries with masked numbers; only the first starts selected, in line with the
            // single selection SelectCardAsync keeps.
            Cards.Add(new CardViewModel()
            {
                CardNumber = "**** **** **** 1234",
                CardType = CardType.Visa,
                ExpirationDate = "10/20",
                CardHolderName = "Jordan Lee",
                CVV = "234",
				IsSelected = true
            });

            Cards.Add(new CardViewModel()
            {
                CardNumber = "**** **** **** 2254",
                CardType = CardType.Visa,
                ExpirationDate = "10/20",
                CardHolderName = "Jordan Lee",
                CVV = "234"
            });

            // Stops the refresh indicator that _isRefreshing turned on when the page model was
            // created.
            IsRefreshing = false;
        }

        private async System.Threading.Tasks.Task SelectCardAsync()
        {
            // Nothing happens while no card is chosen.
            if (SelectedCard == null)
                return;

            if (!IsPressEnabled)
            {
                return;
            }

            IsPressEnabled = false;

            // Only the card equal to SelectedCard keeps IsSelected, so at most one card is marked;
            // if SelectedCard is not in Cards, every card is cleared.
            foreach (var card in Cards)
            {
                if (card != SelectedCard)
                {
                    card.IsSelected = false;
                }
                else
                {
                    card.IsSelected = true;
                }
            }

            // The chosen card is handed back as the result of the pop.
            await CoreMethods.PopPageModel(SelectedCard);

            IsPressEnabled = true;

            // Reset after returning, so the next run exits early until another card is chosen.
            SelectedCard = null;
        }
    }
}
