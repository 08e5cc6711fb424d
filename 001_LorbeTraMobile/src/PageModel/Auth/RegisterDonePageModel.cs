/*
 * Offers one bound command that replaces the application's root page with a new FreshMvvm
 * navigation container built around the home page model. The IsPressEnabled flag from the base
 * class makes a second tap return at once while a press is being handled.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.PageModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Auth
{
    public class RegisterDonePageModel : BasePageModel
    {
        private ICommand _GoToMainPageCommand;
        public ICommand GoToMainPageCommand
        {
            get => _GoToMainPageCommand;
            set
            {
                if (Equals(_GoToMainPageCommand, value))
                    return;

                _GoToMainPageCommand = value;
                RaisePropertyChanged(nameof(GoToMainPageCommand));
            }
        }

        public RegisterDonePageModel()
        {
            GoToMainPageCommand = new Command(async () => await GoToMainPageAsync());
        }

        private async Task GoToMainPageAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            var navContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<HomePageModel>(), "MainContainer");
            // Assigning MainPage discards the current navigation stack, so the user cannot go back
            // to this page once the home container is shown.
            Xamarin.Forms.Application.Current.MainPage = navContainer;

            IsPressEnabled = true;
        }
    }
}
