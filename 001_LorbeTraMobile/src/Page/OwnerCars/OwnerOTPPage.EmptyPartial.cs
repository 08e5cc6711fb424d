using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerOTPPage : ContentPage
    {
    }
}
