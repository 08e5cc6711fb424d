using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Licensing;
using LorbeTra.Mobile.PageModel.Trips;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JourneyDetailsPage : ContentPage
    {
        /// <summary>
        /// Builds the trip summary page; labels resolve against the page's BindingContext, which
        /// must expose TripViewModel and TripDetail.
        /// </summary>
        public JourneyDetailsPage()
        {
            InitializeComponent();

            // The Syncfusion license must be registered before any Syncfusion control is created.
            SyncfusionLicenseProvider.RegisterLicense(Constants.SyncfusionKey);

            // Replaces the XAML-built Content, so the summary is the only thing shown; ScrollView
            // keeps all eleven rows reachable on short screens.
            Content = new ScrollView { Content = CreateTripSummary() };
        }

        private static View CreateTripSummary()
        {
            return new StackLayout
            {
                Children =
                {
                    CreateBoundLabel("TripViewModel.StartTime"),
                    CreateBoundLabel("TripViewModel.EndTime"),
                    CreateBoundLabel("TripDetail.MileageTravelled"),
                    CreateBoundLabel("TripDetail.GrandTotal"),
                    CreateBoundLabel("TripDetail.EntryFee"),
                    CreateBoundLabel("TripDetail.TravelFee"),
                    CreateBoundLabel("TripDetail.DeliveryFee"),
                    CreateBoundLabel("TripDetail.TimeExtensionFee"),
                    CreateBoundLabel("TripDetail.SCDW"),
                    CreateBoundLabel("TripDetail.LateReturnPenalty"),
                    CreateBoundLabel("TripDetail.ExcessTravelMileage")
                }
            };
        }

        private static Label CreateBoundLabel(string path)
        {
            var label = new Label();
            // A path that does not resolve leaves the label empty without throwing.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
