using FreshMvvm;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerCarListPage : ContentPage
    {
    }
}
