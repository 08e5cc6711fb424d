/*
 * Provides the shared base for the app's FreshMvvm page models: change-notifying flags for
 * loading, press guarding, first-load tracking and page state, plus a back command and
 * connectivity tracking. Each instance subscribes its handler to connectivity changes when it is
 * built. It removes the handler when the page disappears and subscribes again when the page
 * appears. The first appearance sets both HasInternetAccess and PageState from the current network
 * access. Later network changes update HasInternetAccess and, for three known page model types,
 * run their RefreshCommand.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.Data;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.PageModel.Cars;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Services;
using Newtonsoft.Json;
using LorbeTra.Mobile.Page;
using LorbeTra.Mobile.Page.OwnerCars;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Microsoft.AppCenter.Crashes;

namespace LorbeTra.Mobile.PageModel
{
    public class BasePageModel : FreshBasePageModel
    {
        #region properties       

        private ICommand _backCommand;
        /// <summary>
        /// Each setter in this class compares against the stored value first, so PropertyChanged is
        /// raised only on a real change and bound views do not redraw needlessly.
        /// </summary>
        public ICommand BackCommand
        {
            get => _backCommand;
            set
            {
                if (object.Equals(_backCommand, value))
                    return;

                _backCommand = value;
                RaisePropertyChanged(nameof(BackCommand));
            }
        }

        /// <summary>
        /// Starts true. Derived page models such as AllPromotionsPageModel clear it while an action
        /// runs and restore it afterwards, so a second tap during that time returns early.
        /// </summary>
        private bool _isPressEnabled = true;
        public bool IsPressEnabled
        {
            get => _isPressEnabled;
            set
            {
                if (_isPressEnabled == value)
                {
                    return;
                }

                _isPressEnabled = value;
                RaisePropertyChanged(nameof(IsPressEnabled));
            }
        }

        private bool _isFirstLoad = true;

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (_isFirstLoad == value)
                {
                    return;
                }

                _isFirstLoad = value;
                RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }

        /// <summary>
        /// This flag is separate from IsFirstLoad. The base class's one-time connectivity check
        /// does not consume the flag that subclasses test in their own ViewIsAppearing overrides.
        /// </summary>
        private bool _isBaseFirstLoad = true;

        public bool IsBaseFirstLoad
        {
            get => _isBaseFirstLoad;
            set
            {
                if (_isBaseFirstLoad == value)
                {
                    return;
                }

                _isBaseFirstLoad = value;
                RaisePropertyChanged(nameof(IsBaseFirstLoad));
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                {
                    return;
                }

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        private  bool _hasInternetAccess;

        public  bool HasInternetAccess
        {
            get => _hasInternetAccess;
            set
            {
                if (_hasInternetAccess == value)
                {
                    return;
                }

                _hasInternetAccess = value;
                RaisePropertyChanged(nameof(HasInternetAccess));
            }
        }
        #endregion

        #region page state properties

        /// <summary>
        /// In this class only CheckInternetConnection assigns it. The connectivity event handler
        /// updates HasInternetAccess but leaves PageState unchanged.
        /// </summary>
        private State _pageState;

        public State PageState
        {
            get => _pageState;
            set
            {
                if (_pageState == value)
                {
                    return;
                }

                _pageState = value;
                RaisePropertyChanged(nameof(PageState));
            }
        }
        #endregion

        #region constructor
        public BasePageModel()
        {
            BackCommand = new Command(async () => await NavigateBackToParentAsync());
            // Every instance subscribes to the static ConnectivityChanged event; the subscription is
            // dropped while the page is off screen and renewed when it appears again.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        #endregion
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Removing the handler before adding it keeps exactly one subscription. On the first
            // appearance the constructor's subscription is removed and re-added. After
            // ViewIsDisappearing has removed it, the removal is a no-op and the addition restores
            // it.
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            // A change missed while the page was off screen is picked up here.
            HasInternetAccess = Connectivity.NetworkAccess == NetworkAccess.Internet;
            // Only the first appearance sets PageState. Later appearances refresh
            // HasInternetAccess alone.
            if (IsBaseFirstLoad)
            {
                CheckInternetConnection();
                IsBaseFirstLoad = false;
            }
        }
        public async Task ClearNotStore()
        {
            // Stops listening for "CheckNotification" messages from PushNotificationService, then
            // stores a null notification type through the data store resolved from the FreshMvvm
            // container.
            MessagingCenter.Unsubscribe<PushNotificationService, string>(this, "CheckNotification");
            await FreshIOC.Container.Resolve<ISecurityTokenDataStore>().SaveNotificationType(null);
        }
        #region helper Method

        public void CheckInternetConnection()
        {
            // Only NetworkAccess.Internet counts as online. Any other access level, including
            // local-only or constrained access, sets PageState to NoInternet.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                HasInternetAccess = true;
                PageState = State.None;
            }
            else
            {
                HasInternetAccess = false;
                PageState = State.NoInternet;
            }
        }

        /// <summary>
        /// show short toast that the user has no internet access
        /// </summary>
        public void ShowInternetIssue()
        {
            DependencyService.Get<IToastMessage>().ShowShortToast(AppResources.CheckYourInternet);
        }

        /// <summary>
        /// Handle internet connectivity
        /// </summary>
        public  void Connectivity_ConnectivityChanged(object sender,
              ConnectivityChangedEventArgs e)
        {
            // Any access value other than Internet sets HasInternetAccess to false.
            NetworkAccess access = e.NetworkAccess;

            HasInternetAccess = access == NetworkAccess.Internet;
            // CurrentPage is the page bound to this instance, and every page model whose page is on
            // screen receives the event, so each listed page model may refresh once per change.
            var page = CurrentPage.BindingContext;

            // Only these three page model types react to a change, and each runs its own
            // RefreshCommand with a null parameter. Any other binding context gets just the
            // HasInternetAccess update.
            if (page is NotificationPageModel notification)
            {
                notification.RefreshCommand.Execute(null);
                return;
            }
            if (page is SavedCarsPageModel saved)
            {
                saved.RefreshCommand.Execute(null);
                return;
            }
            if (page is OwnerCarListPageModel ownerCars)
            {
                ownerCars.RefreshCommand.Execute(null);
                return;
            }

            return;
        }
        protected async Task NavigateBackToParentAsync()
        {
            try
            {
                // The arguments are modal = false and animate = true, so the page is popped from
                // the normal navigation stack with animation.
                await CoreMethods.PopPageModel(false, true);
            }
            catch (Exception ex)
            {
                // The exception is reported to App Center and then swallowed, so a failing pop
                // leaves the user on the current page instead of ending the app.
                Crashes.TrackError(ex);
            }
        }
        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            // This matches the unsubscribe in ClearNotStore, so a page that is off screen does not
            // keep receiving "CheckNotification" messages.
            MessagingCenter.Unsubscribe<PushNotificationService, string>(this, "CheckNotification");
        }
        #endregion
    }
}
