/*
 * Code-behind for a XAML-compiled content page whose constructor only builds the page from its
 * markup.
 */
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.CarAvailability;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeListPage : ContentPage
    {
        public TimeListPage()
        {
            // Creates the controls declared in the XAML, so named elements are null until this
            // runs.
            InitializeComponent();
        }
    }
}
