/*
 * Flips one of two checkboxes, TncCB or PpCB, each time its matching tap handler fires; both are
 * declared in the page's compiled XAML.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerDocTncPage : ContentPage
    {
        public OwnerDocTncPage()
        {
            // Creates the named checkbox fields that both tap handlers toggle.
            InitializeComponent();
        }

        private void TNC_Tapped(object sender, EventArgs e)
        {
            // Each tap inverts the current state, so a second tap restores it.
            TncCB.IsChecked = !TncCB.IsChecked;
        }

        private void PP_Tapped(object sender, EventArgs e)
        {
            PpCB.IsChecked = !PpCB.IsChecked;
        }
    }
}
