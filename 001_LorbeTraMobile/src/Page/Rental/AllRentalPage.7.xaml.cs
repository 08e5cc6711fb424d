using ShimmerView.TestApp;
using Syncfusion.SfListView.XForms;
using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllRentalPage : ContentPage
    {
    }
}
