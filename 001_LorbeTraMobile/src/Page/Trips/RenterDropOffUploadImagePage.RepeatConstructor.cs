/*
 * Constructs a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using LorbeTra.Mobile.PageModel.Trips;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterDropOffUploadImagePage : ContentPage
    {
        public RenterDropOffUploadImagePage()
        {
            // Builds the XAML view tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
