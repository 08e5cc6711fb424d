using Xamarin.Forms.PancakeView;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerUploadDocument1Page : ContentPage
    {
    }
}
