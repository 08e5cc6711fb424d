/*
 * Backs the host introduction page with one bindable command, GetStartedCommand, whose handler
 * checks the IsPressEnabled flag inherited from BasePageModel and returns at once while that flag
 * is false.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.General
{
    public class HostIntroPageModel : BasePageModel
    {      
        #region Commands
        ICommand getStartedCommand;
        public ICommand GetStartedCommand
        {
            get => getStartedCommand;
            set
            {
                // Assigning the same command again returns early, so bindings get no change
                // notification for it.
                if (Equals(getStartedCommand, value))
                    return;
                getStartedCommand = value;
                RaisePropertyChanged(nameof(GetStartedCommand));
            }
        }
        #endregion

        public HostIntroPageModel()
        {
            GetStartedCommand = new Command(async () => await GetStartedAsync());
        }

        async Task GetStartedAsync()
        {
            if (!IsPressEnabled)
                return;

            IsPressEnabled = false;

            IsPressEnabled = true;
        }
    }
}
