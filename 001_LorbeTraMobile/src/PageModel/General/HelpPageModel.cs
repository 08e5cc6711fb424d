/*
 * Exposes one command that opens the FAQ web page in the system-preferred browser. The shared
 * IsPressEnabled flag from BasePageModel drops repeated taps while the page is opening.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.General
{
    public class HelpPageModel : BasePageModel
    {
        public ICommand ViewFAQCommand
        {
            get { return _viewFAQCommand; }
            set
            {
                if (Equals(_viewFAQCommand, value))
                {
                    return;
                }

                _viewFAQCommand = value;
                RaisePropertyChanged(nameof(ViewFAQCommand));
            }
        }
        private ICommand _viewFAQCommand;

        public HelpPageModel()
        {
            ViewFAQCommand = new Command(async () => await GoFAQAsync());
        }

        async Task GoFAQAsync()
        {
            if (!IsPressEnabled)
            {
                return;
            }
            // The flag is cleared before the await and set again after it, so a second tap that
            // arrives in between returns at the check above.
            IsPressEnabled = false;
            await Browser.OpenAsync("https://www.carshare.example/faq/", BrowserLaunchMode.SystemPreferred);
            IsPressEnabled = true;
        }
    }
}
