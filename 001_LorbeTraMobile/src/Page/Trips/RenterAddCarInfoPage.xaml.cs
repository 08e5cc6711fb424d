/*
 * Routes the hardware back button through the bound page model's back command instead of the
 * default page pop.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class RenterAddCarInfoPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {

            var model = BindingContext as RenterAddCarInfoPageModel;

            // Runs only when the binding context is this page model and its back command can
            // execute; otherwise the press is ignored.
            if (model?.BackCommand?.CanExecute(null) == true)
                model.BackCommand?.Execute(null);

            // Returning true suppresses the default back navigation every time, even when the
            // command did not run.
            return true;
        }
    }
}
