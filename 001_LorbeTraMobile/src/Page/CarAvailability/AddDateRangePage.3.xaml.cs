using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.EffectsView;
using LorbeTra.Mobile.PageModel.CarAvailability;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfRating.XForms;

namespace LorbeTra.Mobile.Page.CarAvailability
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDateRangePage : ContentPage
    {
    }
}
