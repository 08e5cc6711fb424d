/*
 * Code-behind for a XAML-compiled page; it only loads its markup.
 */
using LorbeTra.Mobile.PageModel.Rental;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EndSessionPage : ContentPage
    {
        public EndSessionPage()
        {
            // Builds the controls declared in the XAML, so it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
