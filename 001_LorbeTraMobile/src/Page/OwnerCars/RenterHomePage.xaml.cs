/*
 * A XAML-compiled page whose back-button handling is decided by a loading-popup check.
 */
namespace LorbeTra.Mobile.Page.OwnerCars
{
    using Xamarin.Forms.Xaml;
    using LorbeTra.Mobile.Utilities;
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerUploadDocument1Page : Xamarin.Forms.ContentPage
    {
        public OwnerUploadDocument1Page()
        {
            this.InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // A true result cancels back navigation; false lets it proceed.
            return PopupUtils.CheckIsALoadingPopup();
        }
    }
}
