/*
 * Gives a compiled-XAML content page its parameterless constructor, which builds the page's
 * controls from markup.
 */
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDateRangePage : ContentPage
    {
        public AddDateRangePage()
        {
            // Fields for controls named in the XAML stay null until this call runs, so it must
            // come first.
            InitializeComponent();
        }
    }
}
