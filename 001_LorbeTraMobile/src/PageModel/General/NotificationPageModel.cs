/*
 * Loads the user's notifications from IUserService and shows them as a list with pull-to-refresh.
 * The first appearance with internet access runs GetNotificationCommand once; RefreshCommand runs
 * that same command again, or, when offline, clears the loading and refreshing flags and shows the
 * internet notice. The fetch maps each NotificationDTO to a NotificationViewModel, swaps in a new
 * collection, and sets PageState to Loading during the call and then to Empty or None.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Abstractions.PlatformSpecific;
using LorbeTra.Mobile.DTO.Auth;
using LorbeTra.Mobile.DTO.Shared;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.General
{
    public class NotificationPageModel : BasePageModel
    {
        readonly IUserService _userService;

        #region Commands
        ICommand getNotificationCommand;
        public ICommand GetNotificationCommand
        {
            get => getNotificationCommand;
            set
            {
                if (Equals(getNotificationCommand, value))
                    return;
                getNotificationCommand = value;
                RaisePropertyChanged(nameof(GetNotificationCommand));
            }
        }

        ICommand refreshCommand;
        public ICommand RefreshCommand
        {
            get => refreshCommand;
            set
            {
                if (Equals(refreshCommand, value))
                    return;
                refreshCommand = value;
                RaisePropertyChanged(nameof(RefreshCommand));
            }
        }
        #endregion

        #region Properties
        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                if (isRefreshing == value)
                    return;
                isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }

        ObservableCollection<NotificationViewModel> notifications = new ObservableCollection<NotificationViewModel>();
        public ObservableCollection<NotificationViewModel> Notifications
        {
            get => notifications;
            set
            {
                // The comparison is by reference, so any new collection instance replaces the old
                // one and raises the change, which GetNotificatonAsync relies on.
                if (Equals(Notifications, value))
                    return;
                notifications = value;
                RaisePropertyChanged(nameof(Notifications));
            }
        }
        #endregion
        public NotificationPageModel(IUserService userService)
        {
            _userService = userService;

            RefreshCommand = new Command(async () => await RefreshAsync());
            GetNotificationCommand = new Command(async () => await GetNotificatonAsync());
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // IsFirstLoad is cleared only after a load has started, so an offline first appearance
            // leaves it set and the next appearance with internet tries again.
            if (IsFirstLoad && HasInternetAccess)
            {
                GetNotificationCommand.Execute(null);
                IsFirstLoad = false;
            }
        }

        async Task RefreshAsync()
        {
            // Execute starts the command without awaiting it, so RefreshAsync returns before the
            // fetch ends; IsRefreshing is then cleared by GetNotificatonAsync itself.
            if (HasInternetAccess)
                GetNotificationCommand.Execute(null);
            else
            {
                IsLoading = false;
                IsRefreshing = false;
                ShowInternetIssue();
            }
        }

        async Task GetNotificatonAsync()
        {
            // Clearing the current items first empties the list on screen while the request is in
            // flight.
            Notifications.Clear();
            PageState = Enum.State.Loading;
            IsRefreshing = true;

            List<NotificationDTO> notificationsDTO = await _userService.GetUserNotification();
            List<NotificationViewModel> notificationsVM = new List<NotificationViewModel>();

            foreach (var notification in notificationsDTO) {
                NotificationViewModel notificationVM = new NotificationViewModel();
                notificationVM.Title = notification.Title;
                notificationVM.Desc = notification.Message;
                notificationVM.Type = notification.NotificationType;
                notificationVM.DateTime = notification.CreatedAt;
                notificationsVM.Add(notificationVM);
            }

            // A fresh collection is assigned rather than filled item by item, giving the view one
            // property change instead of one per notification.
            Notifications = new ObservableCollection<NotificationViewModel>(notificationsVM);

            IsRefreshing = false;
            // For example, three DTOs give a three-item list and State.None, while an empty reply
            // gives State.Empty.
            if (Notifications == null || Notifications.Count == 0)
                PageState = Enum.State.Empty;
            else
                PageState = Enum.State.None;
        }
    }
}
