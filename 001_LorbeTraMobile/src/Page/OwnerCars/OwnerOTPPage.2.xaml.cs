using LorbeTra.Mobile.HttpLayer;
using LorbeTra.Mobile.PageModel.OwnerCars;
using LorbeTra.Mobile.Service;
using LorbeTra.Mobile.Service.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OwnerOTPPage : ContentPage
    {
    }
}
