/*
 * Code-behind for a Xamarin.Forms content page whose layout comes from its XAML.
 */
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreReviewPage : ContentPage
    {
        public MoreReviewPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
