/*
 * Sends the hardware back button to the bound page model's back command instead of the default
 * navigation.
 */
using FreshMvvm;
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    public partial class AddWeekdayPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as AddWeekdayPageModel)?.BackCommand.Execute(null);

            // Returning true marks the press as handled, so no default pop happens, even without
            // an AddWeekdayPageModel binding context.
            return true;
        }
    }
}
