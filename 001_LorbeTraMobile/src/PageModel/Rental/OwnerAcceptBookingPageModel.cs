/*
 * Shown after a booking is accepted; its single command opens the next detail page for the trip
 * and then removes this page from navigation. Init keeps the TripViewModel that the command
 * forwards, so Init must receive one before the command fires. Every appearance removes
 * DeliverCollectMethodPage and RentalRequestDetailsPage from the stacks, so going back skips the
 * steps that led here.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Rental;
using LorbeTra.Mobile.PageModel.DasherDelivery;
using LorbeTra.Mobile.PageModel.GuestPickup;
using LorbeTra.Mobile.PageModel.OwnerDelivery;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Trips;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Rental
{
    public class OwnerAcceptBookingPageModel : BasePageModel
    {
        public ICommand GoToBookingDetailsPageCommand
        {
            get
            {
                return _goToBookingDetailsPageCommand;
            }

            set
            {
                if (Equals(_goToBookingDetailsPageCommand, value)) return;
                _goToBookingDetailsPageCommand = value;
                RaisePropertyChanged(nameof(GoToBookingDetailsPageCommand));
            }
        }

        private ICommand _goToBookingDetailsPageCommand;
        /// <summary>
        /// Must be set by Init before the command runs, because GoToBookingDetailsPageAsync reads
        /// its fields without a null check.
        /// </summary>
        private TripViewModel _vm;

        public OwnerAcceptBookingPageModel()
        {
            GoToBookingDetailsPageCommand = new Command(async () => await GoToBookingDetailsPageAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            if (initData is TripViewModel vm)
            {
                _vm = vm;
            }
        }

        /// <summary>
        /// Runs on each appearance, not only the first; the Any checks keep a second pass from
        /// trying to remove pages that are already gone.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            RemovePageBefore();
        }

        /// <summary>
        /// Picks the target from two fields: SelfPickup goes to GuestPickupDetailsPageModel
        /// whatever the delivery option. Otherwise, DasherDelivery goes to DasherStatusPageModel
        /// and any other option goes to OwnerDeliveryDetailsPageModel.
        /// </summary>
        private async Task GoToBookingDetailsPageAsync()
        {
            if (!IsPressEnabled) return;
            IsPressEnabled = false;

            if (_vm.PickupMethod == Enum.CarPickupMethod.SelfPickup)
            {
                await CoreMethods.PushPageModel<GuestPickupDetailsPageModel>(_vm);
            }
            else
            {
                if (_vm.CarDeliveryOption == Enum.CarDeliveryOption.DasherDelivery)
                {
                    await CoreMethods.PushPageModel<DasherStatusPageModel>(_vm);
                }
                else
                {
                    await CoreMethods.PushPageModel<OwnerDeliveryDetailsPageModel>(_vm);
                }
            }

            // Runs after the push, so the new page is already on the stack and back navigation
            // from it leads past this page.
            RemoveCurrentPage();
            IsPressEnabled = true;
        }

        /// <summary>
        /// Searches both the current page's stack and the stack reached through its first page,
        /// removing the first match of each page type from each.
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

        /// <summary>
        /// Uses the same two-stack search as RemovePageBefore, but for OwnerAcceptBookingPage.
        /// </summary>
        private void RemoveCurrentPage()
        {
            var navigationStack = CurrentPage.Navigation?.NavigationStack;
            var navigation = CurrentPage.Navigation;
            var navigation2 = navigationStack?.FirstOrDefault()?.Navigation;
            if (navigation2 != null)
            {
                if (navigation2.NavigationStack.Any(x => x is OwnerAcceptBookingPage))
                    navigation2.RemovePage(navigation2.NavigationStack.FirstOrDefault(x => x is OwnerAcceptBookingPage));

            }
            if (navigationStack != null)
            {
                if (navigationStack.Any(x => x is OwnerAcceptBookingPage))
                    navigation.RemovePage(navigationStack.FirstOrDefault(x => x is OwnerAcceptBookingPage));
            }
        }
    }
}
