/*
 * Watches the payment web view for a return to a fixed success address, then runs the bound page
 * model's BackCommand and broadcasts the URL through MessagingCenter under "SENANGPAY". Android
 * checks after a page has loaded, while iOS checks before navigation starts.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentWebviewPage : ContentPage
    {
        private static readonly Uri SuccessReturnUri = new Uri("https://payreturn.example/successpay");

        public PaymentWebviewPage()
        {
            InitializeComponent();
        }

        private static bool IsSuccessReturn(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri)
                && uri.Scheme == SuccessReturnUri.Scheme
                && string.Equals(uri.Host, SuccessReturnUri.Host, StringComparison.OrdinalIgnoreCase)
                && uri.Port == SuccessReturnUri.Port
                && uri.AbsolutePath.StartsWith(SuccessReturnUri.AbsolutePath, StringComparison.Ordinal);
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
            {
                if (IsSuccessReturn(e.Url))
                {
                    var model = this.BindingContext as LorbeTra.Mobile.PageModel.Payment.PaymentWebviewPageModel;
                    model.BackCommand.Execute(null);
                    // Sends the full URL, query included, so subscribers can read the payment
                    // result from it.
                    MessagingCenter.Send(this, "SENANGPAY", e.Url);

                }
            }
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // On iOS the check runs in Navigating, before the return page loads.
            if (Device.RuntimePlatform == "iOS")
            {
                if (IsSuccessReturn(e.Url))
                {
                    var model = this.BindingContext as LorbeTra.Mobile.PageModel.Payment.PaymentWebviewPageModel;
                    model.BackCommand.Execute(null);
                    MessagingCenter.Send(this, "SENANGPAY", e.Url);

                }
            }
        }

    }
}
