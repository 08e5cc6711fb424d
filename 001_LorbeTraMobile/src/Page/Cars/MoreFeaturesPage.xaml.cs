/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using LorbeTra.Mobile.PageModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreFeaturesPage : ContentPage
    {
        public MoreFeaturesPage()
        {
            // Builds the XAML-defined elements; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
