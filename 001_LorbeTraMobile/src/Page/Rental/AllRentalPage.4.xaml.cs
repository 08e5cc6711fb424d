using FFImageLoading.Forms;
using FreshMvvm;
using LorbeTra.Mobile.PageModel;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllRentalPage : ContentPage
    {
    }
}
