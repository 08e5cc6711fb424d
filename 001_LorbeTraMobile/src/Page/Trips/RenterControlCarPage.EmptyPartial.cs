using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class RenterControlCarPage : ContentPage
    {
    }
}
