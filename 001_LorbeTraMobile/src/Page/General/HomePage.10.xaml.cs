using LorbeTra.Mobile.Data.Service.ApiAgents.PermissionApi;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Permissions;
using LorbeTra.Mobile.ViewModel.Vouchers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
    }
}
