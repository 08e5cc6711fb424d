using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerCarListPage : ContentPage
    {
    }
}
