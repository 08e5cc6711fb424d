using LorbeTra.Mobile.PageModel.Trips;
using LorbeTra.Mobile.ViewModel.DTO;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfRating.XForms;
using LorbeTra.Mobile.Helpers;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterEndSessionPage : ContentPage
    {
    }
}
