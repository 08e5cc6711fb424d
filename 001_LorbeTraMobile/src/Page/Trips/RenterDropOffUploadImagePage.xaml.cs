/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterDropOffUploadImagePage : ContentPage
    {
        public RenterDropOffUploadImagePage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
