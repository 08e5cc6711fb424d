/*
 * Represents one car category tile whose tap command opens car search from the home page, but only
 * while the home page, bound to HomePageModel, is on top.
 */
using System.Windows.Input;
using LorbeTra.Mobile.PageModel.Cars;
using LorbeTra.Mobile.PageModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class CategoryViewModel
    {
        public string ImageUrl { get; set; }
        public string Name { get; set; }

        public ICommand ClickCarTagCommand { get; set; }

        public CategoryViewModel()
        {
            //Click car tag
            ClickCarTagCommand = new Command(() =>
            {
                //Checking page presence
                if (Application.Current.MainPage is NavigationPage nav)
                {
                    if (nav.CurrentPage is Page.General.HomePage page && page.BindingContext is HomePageModel vm)
                    {
                        // The navigation data is "tag:" plus the name, so a Name of "SUV" gives
                        // "tag:SUV".
                        vm.CoreMethods.PushPageModel<SearchCarPageModel>("tag:" + Name, false, true);
                    }
                }
            });
        }
    }
}
