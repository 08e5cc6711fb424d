/*
 * Xamarin.Forms page code-behind whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListGuestProfilePage : ContentPage
    {
        public ListGuestProfilePage()
        {
            // Builds the XAML-declared controls, which stay unset until this runs.
            InitializeComponent();
        }
    }
}
