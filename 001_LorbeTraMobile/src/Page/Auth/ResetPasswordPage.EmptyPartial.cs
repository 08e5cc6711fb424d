using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorbeTra.Mobile.PageModel.Auth;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class ResetPasswordPage : ContentPage
    {
    }
}
