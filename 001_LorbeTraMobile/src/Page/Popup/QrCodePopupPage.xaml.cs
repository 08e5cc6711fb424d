using Rg.Plugins.Popup.Pages;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.PageModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;

namespace LorbeTra.Mobile.Page.Popup
{
    /// <summary>
    /// The QrCodePopupPage class.
    /// </summary>
    /// <seealso cref="Rg.Plugins.Popup.Pages.PopupPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrCodePopupPage : PopupPage
    {
        /// <summary>
        /// This holds the brightness captured in OnAppearing. It stays 0 if OnDisappearing runs
        /// without OnAppearing having run first.
        /// </summary>
        private float userBrightness;
        /// <summary>
        /// Initializes a new instance of the <see cref="QrCodePopupPage" /> class.
        /// </summary>
        /// <param name="qr">The qr.</param>
        public QrCodePopupPage(string qr)
        {
            // qrImage exists only after InitializeComponent, so this call must come before the
            // next line.
            InitializeComponent();
            this.qrImage.BarcodeValue = qr;
        }

        /// <summary>
        /// Called when [appearing].
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // holds user previous brightness
            this.userBrightness = DependencyService.Get<IBrightnessService>().GetBrightness();

            // set full app brightness
            DependencyService.Get<IBrightnessService>().SetBrightness(0.9f);

        }

        /// <summary>
        /// Called when [disappearing].
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // put back user setting
            DependencyService.Get<IBrightnessService>().SetBrightness(this.userBrightness);
        }
    }
}
