using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfRating.XForms;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    public partial class AddDateRangePage : ContentPage
    {
    }
}
