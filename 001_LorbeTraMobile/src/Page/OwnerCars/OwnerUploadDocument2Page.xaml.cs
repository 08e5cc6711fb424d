/*
 * Page that lets a PopupUtils check decide whether the hardware back button works.
 */
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerUploadDocument2Page : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            // A true result cancels back navigation; false lets Xamarin.Forms handle it normally.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
