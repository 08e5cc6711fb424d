/*
 * Holds one contact entry shown on an announcement detail page, and turns a tap on it into a call
 * on that page's model. The command finds the page model at tap time from the navigation stack, so
 * nothing needs to be wired up when the entry is created.
 */
using System.Windows.Input;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Page.Announcement;
using LorbeTra.Mobile.PageModel.Announcement;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Announcement
{
    public class AnnouncementContactViewModel
    {
        public string IconUrl { get; set; }
        public ContactType ContactType { get; set; }
        public string Display { get; set; }
        public string Url { get; set; }

        public ICommand OpenContactCommand { get; set; }

        public AnnouncementContactViewModel()
        {

            OpenContactCommand = new Command(async () =>
            {
                //Checking page presence
                if (Application.Current.MainPage is NavigationPage nav)
                {
                    if (nav.CurrentPage is AnnouncementDetailPage AnnouncementDetailPage
                        && AnnouncementDetailPage.BindingContext is AnnouncementDetailPageModel vm)
                    {
                        // Passes this entry to the page model. If the top page is another page, or
                        // its binding context is a different type, the tap is silently ignored.
                        await vm.OpenContactAsync(this);
                    }
                }
            });
        }
    }
}
