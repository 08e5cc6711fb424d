using LorbeTra.Mobile.Base;
using LorbeTra.Mobile.Helper;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.PageModel.Main;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThirdDocumentPage : ContentPage
    {
    }
}
