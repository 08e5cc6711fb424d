/*
 * Forwards clicks, taps and the street field's Completed event to commands on the page's
 * FirstDetailsPageModel binding context. Null-conditional calls make a missing model or command do
 * nothing. Autocomplete taps copy the tapped item's Id into the model, run PopStateNameCommand,
 * then unfocus the control.
 */
using System;
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class FirstDetailsPage : ContentPage
    {
        private void TermsBtn_OnClicked(object sender, EventArgs e)
        {
            (((FirstDetailsPageModel)BindingContext)?.GoTermPageCommand)?.Execute(null);
        }

        private void PrivacyBtn_OnClicked(object sender, EventArgs e)
        {
            (((FirstDetailsPageModel)BindingContext)?.PrivacyDetailPageCommand)?.Execute(null);
        }

        private void AutoCompleteSearch_OnItemTapped(object sender, MixedObject e)
        {
            var model = ((FirstDetailsPageModel)BindingContext);

            // A null model or sender skips the update, the command and the unfocus.
            if (model == null || sender == null)
            {
                return;
            }

            // A tap without Data still runs the command and unfocuses.
            if (e?.Data != null)
            {
                model.Postcode = e.Data.Id;
            }

            ((FirstDetailsPageModel)BindingContext).PopStateNameCommand?.Execute(null);

            AutoCompleteSearch.Unfocus();
        }

        private void AutoCompleteState_OnItemTapped(object sender, MixedObject e)
        {
            var model = ((FirstDetailsPageModel)BindingContext);

            if (model == null || sender == null)
            {
                return;
            }

            if (e?.Data != null)
            {
                model.State = e.Data.Id;
                // Choosing a state clears any earlier address error.
                model.AddressError = null;
            }
           
            ((FirstDetailsPageModel)BindingContext).PopStateNameCommand?.Execute(null);

            AutoCompleteState.Unfocus();
        }

        private void Street_OnCompleted(object sender, EventArgs e)
        {
            // Advances only when CanExecute returns true; a null model or command counts as false.
            if (((FirstDetailsPageModel)BindingContext)?.GoSecondPageCommand?.CanExecute(null) ?? false)
            {
                ((FirstDetailsPageModel)BindingContext)?.GoSecondPageCommand.Execute(null);
            }
        }
    }
}
