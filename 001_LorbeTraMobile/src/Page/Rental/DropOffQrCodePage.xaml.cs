/*
 * Xamarin.Forms page that loads its compiled XAML layout and exposes the barcode image view
 * through a public field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Rental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropOffQrCodePage : ContentPage
    {
        public ZXing.Net.Mobile.Forms.ZXingBarcodeImageView _qrImage;

        public DropOffQrCodePage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which builds the XAML elements that qrImage refers
            // to.
            _qrImage = qrImage;
        }
    }
}
