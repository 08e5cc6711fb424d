/*
 * Backs an add-card screen. CardNumber holds the text typed into the card number box. The bound
 * AddCardCommand runs AddCardAsync, which closes the screen by popping this page model.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class AddPaymentMethodPageModel : BasePageModel
    {
		#region Constructor
        public AddPaymentMethodPageModel()
        {
            AddCardCommand = new Command(async () => await AddCardAsync());
        }
		#endregion

        #region Property

        // Add card command
        ICommand addCardCommand;
        public ICommand AddCardCommand
        {
            get { return addCardCommand; }
            set
            {
                if (object.Equals(addCardCommand, value))
                    return;
                addCardCommand = value;
                RaisePropertyChanged("AddCardCommand");
            }
        }

        // Card Number Textbox
        string cardNumber;
        public string CardNumber
        {
            get { return cardNumber; }
            set
            {
                if (string.Equals(cardNumber, value, StringComparison.Ordinal))
                    return;
                cardNumber = value;
                RaisePropertyChanged("CardNumber");
            }
        }
		#endregion

        #region Commands
        private async Task AddCardAsync()
        {
            // IsPressEnabled, from the base page model, acts as a re-entry guard. A second tap
            // while the pop is still awaited returns at once, and the flag is restored after the
            // navigation completes.
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            await CoreMethods.PopPageModel(false, true);
            IsPressEnabled = true;
        }
		#endregion
    }
}
