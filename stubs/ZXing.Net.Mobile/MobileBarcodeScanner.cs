// Stand-in for ZXing.Mobile.MobileBarcodeScanner: the camera scan. Here the camera is a modal page titled "Scan" where the
// user types the code's text (entry "ScanText") and taps "Scan" (button "ScanButton"), or taps "Cancel" (button "ScanCancel").
// Scan() pops the page and answers a Result holding the typed text, or null when the page closes without a scan.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public async Task<Result> Scan()
        {
            var entry = new Entry { AutomationId = "ScanText" };
            var scanButton = new Button { Text = "Scan", AutomationId = "ScanButton" };
            var cancelButton = new Button { Text = "Cancel", AutomationId = "ScanCancel" };
            var page = new ContentPage
            {
                Title = "Scan",
                Content = new StackLayout { Children = { entry, scanButton, cancelButton } }
            };

            var application = Application.Current;
            var navigation = application.MainPage.Navigation;
            var done = new TaskCompletionSource<Result>();
            Result result = null;

            // However the page leaves (Scan, Cancel or the back button), the scan ends when it is popped.
            void OnModalPopped(object sender, ModalPoppedEventArgs e)
            {
                if (e.Modal == page)
                {
                    application.ModalPopped -= OnModalPopped;
                    done.TrySetResult(result);
                }
            }

            scanButton.Clicked += async (sender, e) =>
            {
                result = new Result(entry.Text);
                await navigation.PopModalAsync();
            };
            cancelButton.Clicked += async (sender, e) => await navigation.PopModalAsync();
            application.ModalPopped += OnModalPopped;

            await navigation.PushModalAsync(page);
            return await done.Task;
        }
    }
}
