/*
 * Shown after a booking is rejected. On every appearance it removes DeliverCollectMethodPage and
 * RentalRequestDetailsPage from navigation, so its single command, one pop, returns past those
 * booking steps instead of back to them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class OwnerRejectBookingPageModel : BasePageModel
    {
        public ICommand BackHomePageCommand
        {
            get
            {
                return _backHomePageCommand;
            }

            set
            {
                if (Equals(_backHomePageCommand, value)) return;
                _backHomePageCommand = value;
                RaisePropertyChanged(nameof(BackHomePageCommand));
            }
        }

        private ICommand _backHomePageCommand;

        public OwnerRejectBookingPageModel()
        {
            // The command takes no parameter; BackHomePageAsync blocks repeated taps through
            // IsPressEnabled.
            BackHomePageCommand = new Command(async () => await BackHomePageAsync());
        }

        private async Task BackHomePageAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            // A single pop; since RemovePageBefore has already taken the request pages out, this
            // lands on whatever page came before them.
            await CoreMethods.PopPageModel();

            IsPressEnabled = true;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            RemovePageBefore();
        }

        /// <summary>
        /// Looks in the current page's stack and in the stack reached through its first page,
        /// removing the first instance of each page type found; a null Navigation skips both
        /// stacks.
        /// </summary>
        private void RemovePageBefore()
        {
            var navigationStack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            var navigation2 = navigationStack?.FirstOrDefault()?.Navigation;
            if (navigation2 != null)
            {
                if (navigation2.NavigationStack.Any(x => x is DeliverCollectMethodPage))
                    navigation2.RemovePage(navigation2.NavigationStack.FirstOrDefault(x => x is DeliverCollectMethodPage));

                if (navigation2.NavigationStack.Any(x => x is RentalRequestDetailsPage))
                    navigation2.RemovePage(navigation2.NavigationStack.FirstOrDefault(x => x is RentalRequestDetailsPage));
            }
            if (navigationStack != null)
            {
                if (navigationStack.Any(x => x is DeliverCollectMethodPage))
                    navigation.RemovePage(navigationStack.FirstOrDefault(x => x is DeliverCollectMethodPage));

                if (navigationStack.Any(x => x is RentalRequestDetailsPage))
                    navigation.RemovePage(navigationStack.FirstOrDefault(x => x is RentalRequestDetailsPage));
            }
        }
    }
}
