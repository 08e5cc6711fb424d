/*
 * Code-behind for a page that builds its XAML layout and then exposes its barcode image view
 * through a public field.
 */
using LorbeTra.Mobile.PageModel.Trips;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Trips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenterQrCodePage : ContentPage
    {
        public ZXingBarcodeImageView _qrImage;
        public RenterQrCodePage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the named qrImage element.
            _qrImage = qrImage;
        }
    }
}
