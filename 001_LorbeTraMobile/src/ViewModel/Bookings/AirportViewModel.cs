/*
 * Represents one airport tile whose tap command opens car search from the home page.
 */
using System.Windows.Input;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.PageModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class AirportViewModel
    {
        public int LocationId { get; set; }
        public string AirportName{ get; set; }
        public string ImageUrl { get; set; }

        public ICommand ClickAirportCommand { get; set; }

        public AirportViewModel()
        {
            ClickAirportCommand = new Command(() =>
            {
                //Checking page presence
                if (Application.Current.MainPage is NavigationPage nav)
                {
                    // Acts only when the home page, bound to HomePageModel, is on top of the
                    // navigation stack; otherwise the tap does nothing.
                    if (nav.CurrentPage is Page.General.HomePage page && page.BindingContext is HomePageModel vm)
                    {
                        // The navigation data is "airport:" plus the name, so a name of "Airport
                        // A" gives "airport:Airport A", and a null name gives just "airport:".
                        vm.CoreMethods.PushPageModel<SearchCarPageModel>($"airport:" + AirportName, false, true);
                    }
                }
            });
        }
    }
}
