/*
 * Gives the XAML-compiled car search page a parameterless constructor that only loads its markup.
 */
using LorbeTra.Mobile.PageModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchCarPage : ContentPage
    {
        public SearchCarPage()
        {
            // Loads the page's XAML-defined controls; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
