/*
 * Shows the screen reached after a car's verification code is accepted. Each time the view
 * appears, it removes the earlier registration pages from the navigation stacks, so those pages
 * are no longer beneath it: code entry, the three car detail steps, the two document uploads and
 * the terms page. Its one command pops back from this page, guarded against repeated taps by
 * IsPressEnabled.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.OwnerCars;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace LorbeTra.Mobile.PageModel.OwnerCars
{
    public class OwnerPendingApprovalPageModel : BasePageModel
    {
        private ICommand _backHomePageCommand;

        public ICommand BackHomePageCommand
        {
            get { return _backHomePageCommand; }
            set
            {
                if (Equals(_backHomePageCommand, value)) return;
                _backHomePageCommand = value;
                RaisePropertyChanged(nameof(BackHomePageCommand));
            }
        }

        public OwnerPendingApprovalPageModel()
        {
            // The command wraps the async method; repeated taps are filtered inside it rather than
            // through CanExecute.
            BackHomePageCommand = new Command(async () => await BackToHomePageAsync());
        }
        /// <summary>
        /// Runs on every appearance; on later appearances the checks find no matches once those
        /// pages are gone.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            RemovePageBefore();
        }

        #region Button Clicked
        private async Task BackToHomePageAsync()
        {
            // Stops a second pop while one is in progress; the flag is turned back on after the
            // pop completes.
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            await CoreMethods.PopPageModel(false, true);

            IsPressEnabled = true;
        }
        #endregion

        /// <summary>
        /// Each page type is checked with Any and then removed with FirstOrDefault, so a single
        /// call removes at most one page of each type from each stack. Types are removed in a fixed
        /// order, from the code entry page through to the terms page.
        /// </summary>
        private void RemovePageBefore()
        {
            var navigation = CurrentPage?.Navigation?.NavigationStack;
            var modalNavigation = CurrentPage.Navigation;
            var firstNavigation = navigation?.FirstOrDefault()?.Navigation;

            // This first pass looks up the stack again for each type, so it sees the removals made
            // just before.
            if (firstNavigation != null)
            {
                if (firstNavigation.NavigationStack.Any(x => x is OwnerOTPPage))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerOTPPage));

                if (firstNavigation.NavigationStack.Any(x => x is OwnerCarDetails1Page))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerCarDetails1Page));

                if (firstNavigation.NavigationStack.Any(x => x is OwnerCarDetails2Page))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerCarDetails2Page));

                if (firstNavigation.NavigationStack.Any(x => x is OwnerCarDetails3Page))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerCarDetails3Page));

                if (firstNavigation.NavigationStack.Any(x => x is OwnerUploadDocument1Page))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerUploadDocument1Page));

                if (firstNavigation.NavigationStack.Any(x => x is OwnerUploadDocument2Page))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerUploadDocument2Page));

                if (firstNavigation.NavigationStack.Any(x => x is OwnerDocTncPage))
                    firstNavigation.RemovePage(firstNavigation.NavigationStack.FirstOrDefault(x => x is OwnerDocTncPage));
            }

            // This second pass searches the list read at the start of the method, but removes the
            // pages through the current page's navigation.
            if (navigation != null)
            {
                if (navigation.Any(x => x is OwnerOTPPage))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerOTPPage));

                if (navigation.Any(x => x is OwnerCarDetails1Page))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerCarDetails1Page));

                if (navigation.Any(x => x is OwnerCarDetails2Page))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerCarDetails2Page));

                if (navigation.Any(x => x is OwnerCarDetails3Page))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerCarDetails3Page));

                if (navigation.Any(x => x is OwnerUploadDocument1Page))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerUploadDocument1Page));

                if (navigation.Any(x => x is OwnerUploadDocument2Page))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerUploadDocument2Page));

                if (navigation.Any(x => x is OwnerDocTncPage))
                    modalNavigation.RemovePage(navigation.FirstOrDefault(x =>
                        x is OwnerDocTncPage));
            }
        }
    }
}
