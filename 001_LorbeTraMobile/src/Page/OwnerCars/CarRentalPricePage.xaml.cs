/*
 * Code-behind for a rental price page that passes slider moves to its page model and lets a popup
 * check decide whether the hardware back button is consumed.
 */
using Microsoft.AppCenter.Crashes;
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarRentalPricePage : ContentPage
    {
        public CarRentalPricePage()
        {
            InitializeComponent();
        }

        #region Event Handler
        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The new slider value is not passed on, and nothing happens unless the binding
            // context is this page model.
            if (BindingContext is CarRentalPricePageModel model)
                model.UpdateSelectedPrice();
        }
        #endregion

        #region Override
        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the press is handled, so back navigation is
            // cancelled.
            return PopupUtils.CheckIsALoadingPopup();
        }
        #endregion
    }
}
