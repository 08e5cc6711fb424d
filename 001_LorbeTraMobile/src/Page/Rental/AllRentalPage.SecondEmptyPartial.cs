using LorbeTra.Mobile.ViewModel.Rental;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    public partial class AllRentalPage : ContentPage
    {
    }
}
