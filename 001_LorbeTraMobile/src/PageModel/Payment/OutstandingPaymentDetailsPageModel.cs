/*
 * Shows the details of one outstanding payment handed over at navigation. Init stores the incoming
 * OutstandingPaymentViewModel in SelectedPayment, and the three commands made in the constructor
 * act on it. One pushes the journey details page with that payment, one calls the shared help
 * center helper, and one opens a popup with a tapped image. Only the journey navigation uses the
 * IsPressEnabled guard against repeated taps.
 */
using System;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LorbeTra.Mobile.PageModel.Payment
{
    public class OutstandingPaymentDetailsPageModel : BasePageModel
    {
		#region Constructor
        public OutstandingPaymentDetailsPageModel()
        {
            ViewJourneyDetailsCommand = new Command(async () => await ViewJourneyDetailsAsync());
            ContactHelpCenterCommand = new Command(async () => await ContactHelpCenterAsync());
            // The command parameter arrives as object and is turned into the photo URL with
            // ToString before the popup opens.
            PopImageCommand = new Command<object>(async imageUrl =>  await PopImageAsync(imageUrl.ToString()));
        }
		#endregion

        #region Property

        // Contact help center Command
        ICommand contactHelpCENetCommand;
        public ICommand ContactHelpCenterCommand
        {
            get { return contactHelpCENetCommand; }
            set
            {
                if (object.Equals(contactHelpCENetCommand, value))
                    return;
                contactHelpCENetCommand = value;
                RaisePropertyChanged("ContactHelpCenterCommand");
            }
        }

        // Pop image command
        ICommand popImageCommand;
        public ICommand PopImageCommand
        {
            get { return popImageCommand; }
            set
            {
                if (object.Equals(popImageCommand, value))
                    return;
                popImageCommand = value;
                RaisePropertyChanged("PopImageCommand");
            }
        }

        // Go rental Request details Command
        ICommand viewJourneyDetailsCommand;
        public ICommand ViewJourneyDetailsCommand
        {
            get { return viewJourneyDetailsCommand; }
            set
            {
                if (object.Equals(viewJourneyDetailsCommand, value))
                    return;
                viewJourneyDetailsCommand = value;
                RaisePropertyChanged("ViewJourneyDetailsCommand");
            }
        }
        
        // Selected payment
        OutstandingPaymentViewModel selectedPayment;
        public OutstandingPaymentViewModel SelectedPayment
        {
            get { return selectedPayment; }
            set
            {
                if (object.Equals(selectedPayment, value))
                    return;
                selectedPayment = value;
                RaisePropertyChanged("SelectedPayment");
            }
        }
		#endregion

		#region Others

        /// <summary>
        /// Init data that is not an OutstandingPaymentViewModel is ignored, which leaves
        /// SelectedPayment at its previous value, null on a fresh instance.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is OutstandingPaymentViewModel payment)
                SelectedPayment = payment;
        }
		#endregion

        #region Command Execution
        /// <summary>
        /// Passes SelectedPayment itself as init data to the journey details page. The guard flag
        /// is lowered before the await and restored after it, so taps made during the push are
        /// dropped.
        /// </summary>
        async Task ViewJourneyDetailsAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            await CoreMethods.PushPageModel<LorbeTra.Mobile.PageModel.Trips.JourneyDetailsPageModel>(SelectedPayment);

            IsPressEnabled = true;
        }

        async Task ContactHelpCenterAsync()
        {
            await Utils.ContactHelpCenterAsync();
        }

        async Task PopImageAsync(string photoUrl)
        {
            // Pushes the popup onto the current page's own navigation stack rather than going
            // through CoreMethods.
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }
        #endregion
    }
}
