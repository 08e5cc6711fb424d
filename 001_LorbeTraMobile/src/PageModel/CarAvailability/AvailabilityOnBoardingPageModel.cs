/*
 * Shows an introduction page whose only action opens TimeListPageModel with no init data; the
 * inherited IsPressEnabled flag ignores repeat taps until the push completes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Abstractions;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.CarAvailability
{
    public class AvailabilityOnBoardingPageModel : BasePageModel
    {
        public ICommand GetStartedCommand { get; set; }
        public AvailabilityOnBoardingPageModel()
        {
            GetStartedCommand = new Command(async () =>
            {
                await GetStartedAsync();
            });
        }

        private async Task GetStartedAsync()
        {
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;
            await CoreMethods.PushPageModel<TimeListPageModel>(null,false,true);
            IsPressEnabled = true;
        }
    }
}
