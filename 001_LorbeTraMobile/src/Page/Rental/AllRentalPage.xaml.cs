/*
 * Shows rentals in three tabbed lists, ongoing, upcoming and completed, which share one card
 * template. On a tab change outside Android, it asks the bound AllRentalPageModel to load the
 * selected tab's list.
 */
using Syncfusion.XForms.TabView;
using LorbeTra.Mobile.PageModel.Rental;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllRentalPage : ContentPage
    {
        /// <summary>
        /// Holds the same tab view as JobTab so other code can reach it.
        /// </summary>
        public SfTabView _rentalTab;
        public AllRentalPage()
        {
            InitializeComponent();
            _rentalTab = JobTab;
            // The XAML's lists take the rental card that CreateRentalItemTemplate builds in code.
            onGoingLV.ItemTemplate = UpcomingLV.ItemTemplate = CompletedLV.ItemTemplate = CreateRentalItemTemplate();
        }

        private void JobTab_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
                return;

            // Nothing loads while BindingContext is unset or of another type.
            var _pageModel = BindingContext as AllRentalPageModel;
            if (_pageModel != null)
            {
                if (JobTab.SelectedIndex == 0)
                {
                    _pageModel.GetOngoingList();
                }
                else if (JobTab.SelectedIndex == 1)
                {
                    _pageModel.GetUpcomingList();
                }
                else
                {
                    // Any index other than 0 or 1 counts as the completed tab.
                    _pageModel.GetCompletedList();
                }
            }
        }
    }
}
