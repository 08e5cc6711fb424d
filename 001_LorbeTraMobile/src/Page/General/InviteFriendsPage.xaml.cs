/*
 * Shows a XAML-compiled page that only loads its markup and lets a popup check decide how the back
 * button is handled.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InviteFriendsPage : ContentPage
    {
        public InviteFriendsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true stops the default back navigation, so the result of
        /// PopupUtils.CheckIsALoadingPopup decides whether back leaves this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return Utilities.PopupUtils.CheckIsALoadingPopup();
        }
    }
}
