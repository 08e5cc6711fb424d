/*
 * Gives the compiled-XAML search page a parameterless constructor that builds its declared visual
 * tree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel;
using Syncfusion.SfRating.XForms;
using Plugin.Media.Abstractions;
using Plugin.Media;
using LorbeTra.Mobile.Services;
using Syncfusion.SfTabView.XForms;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchCarPage : ContentPage
    {
        public SearchCarPage()
        {
            // Loads the compiled XAML and wires up named elements, so code using them must run
            // after this call.
            InitializeComponent();
        }
    }
}
