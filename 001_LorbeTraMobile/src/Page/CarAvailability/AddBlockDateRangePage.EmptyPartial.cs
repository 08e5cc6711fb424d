using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    public partial class AddBlockDateRangePage : ContentPage
    {
    }
}
