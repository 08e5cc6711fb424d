using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBlockDateRangePage : ContentPage
    {
    }
}
