using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfRating.XForms;

namespace LorbeTra.Mobile.Page.Trips
{
    public partial class RenterEndSessionPage : ContentPage
    {
    }
}
