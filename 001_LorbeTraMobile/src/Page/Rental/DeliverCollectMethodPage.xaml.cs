/*
 * Code-behind for a Xamarin.Forms page where tapping a layout row checks its matching checkbox,
 * chosen by the tapped row's ClassId.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliverCollectMethodPage : ContentPage
    {
        public DeliverCollectMethodPage()
        {
            // Builds the XAML tree and assigns the named checkbox fields used by the tap handler.
            InitializeComponent();
        }

        private void cb_Tapped(object sender, System.EventArgs e)
        {
            // The handler expects to be attached to StackLayout rows whose ClassId is one of the
            // four values below.
            StackLayout selectedStackLayout = sender as StackLayout;

            if (selectedStackLayout.ClassId == "selfDeliver")
            {
                // Each branch only sets one checkbox to checked, so an unmatched ClassId changes
                // nothing.
                selfDeliverCB.IsChecked = true;
                return;
            }

            if (selectedStackLayout.ClassId == "dasherDeliver")
            {
                dasherDeliverCB.IsChecked = true;
                return;
            }

            if (selectedStackLayout.ClassId == "selfCollect")
            {
                selfCollectCB.IsChecked = true;
                return;
            }

            if (selectedStackLayout.ClassId == "dasherCollect")
            {
                dasherCollectCB.IsChecked = true;
                return;
            }
        }
    }
}
