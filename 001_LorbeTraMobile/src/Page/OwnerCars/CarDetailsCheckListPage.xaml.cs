/*
 * Builds its layout from compiled XAML and routes the back button through a loading-popup check.
 */
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarDetailsCheckListPage : ContentPage
    {
        public CarDetailsCheckListPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels back navigation, so this check decides whether the page stays
            // open.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
