/*
 * Builds the trips page with its tab view and three trip lists. On a tab change outside Android,
 * it asks the bound page model to reload the list for the selected tab.
 */
using LorbeTra.Mobile.PageModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TripsMainPage : ContentPage
    {
        public Syncfusion.XForms.TabView.SfTabView _tripTab;
        public TripsMainPage()
        {
            InitializeComponent();
            // TripTab exists only after InitializeComponent, so this assignment must follow it.
            _tripTab = TripTab;
            // The trip cards are built in code: the ongoing card by the template loader, the
            // upcoming and history cards by CreateTripItemTemplate.
            OnGoingLV.ItemTemplate = new DataTemplate(new TripItemTemplate().LoadDataTemplate);
            UpcomingLV.ItemTemplate = CreateTripItemTemplate();
            CompletedLV.ItemTemplate = CreateTripItemTemplate();
        }
        void TripTab_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            // On Android, changing tabs does not reload any list.
            if (Device.RuntimePlatform == Device.Android)
            { return; }

            var m = BindingContext as TripsMainPageModel;
            if (m is null) { return; }

            // Index 0 loads ongoing trips and 1 loads upcoming trips. Any other index, such as 2,
            // loads completed trips.
            if (TripTab.SelectedIndex == 0)
                m.GetOngoingList();
            else if (TripTab.SelectedIndex == 1)
                m.GetUpcomingList();
            else
                m.GetCompletedList();
        }

    }
}
