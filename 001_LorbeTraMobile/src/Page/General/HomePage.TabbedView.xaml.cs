/*
 * Code-behind for a home content page compiled from XAML, whose constructor builds the page from
 * its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Announcement;
using LorbeTra.Mobile.ViewModel.Trips;
using LorbeTra.Mobile.ViewModel.Bookings;
using LorbeTra.Mobile.PageModel.General;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            // Creates the controls declared in the XAML, so named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
