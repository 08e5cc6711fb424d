/*
 * Code-behind for a XAML page whose constructor only builds its compiled layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterUploadDamagedPhotoPage : ContentPage {

        public RenterUploadDamagedPhotoPage() {
            // Creates the XAML-declared controls; named elements are null before this call.
            InitializeComponent();
        }
    }
}
