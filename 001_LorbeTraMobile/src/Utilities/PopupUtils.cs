/*
 * Shows and removes the app's popups through the Rg.Plugins.Popup navigation stack: result and
 * question dialogs, a selection list and a loading overlay. A result popup returns as soon as it
 * is shown. Question and list popups await the page's PopupClosedTask to hand back the user's
 * answer. The static loading field holds the latest loading page, and CheckIsALoadingPopup
 * compares it against the stack to decide what to pop.
 */
using Akavache;
using FreshMvvm;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Resources.Language;
using LorbeTra.Mobile.ViewModel.General;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Utilities
{
    public static class PopupUtils
    {
        private static INavigation Navigation => Application.Current.MainPage.Navigation;
        /// <summary>
        /// Replaced on each ShowLoadingPopupAsync call, so it points to the latest loading page,
        /// and CheckIsALoadingPopup matches it by reference.
        /// </summary>
        public static LoadingPopupPage loading = new LoadingPopupPage();

        /// <summary>
        /// Completes once the popup has been pushed, not when the user dismisses it.
        /// </summary>
        public static async Task ShowResultPopupAsync(PopupType type, string title = null, string message = null, string buttonText = "Ok", bool isOwner = false)
        {
            var popup = new LorbeTra.Mobile.Page.PopupPages.ResultPopupPage
            {
                Title = title,
                Message = message,
                ButtonText = buttonText,
                PopupType = type,
                IsOwner = isOwner
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup, true);
        }

        public static async Task<bool> ShowQuestionPopupAsync(PopupType type, string title = null, string message = null, string positiveButtonText = "Yes", string negativeButtonText = "No", bool isOwner = false)
        {
            var popup = new LorbeTra.Mobile.Page.PopupPages.ResultPopupPage
            {
                Title = title,
                Message = message,
                PopupType = type,
                PositiveButtonText = positiveButtonText,
                NegativeButtonText = negativeButtonText,
                IsOwner = isOwner
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup, true);

            // Waits for the user's choice, and the bool comes from the page when it closes.
            return await popup.PopupClosedTask;
        }

        public static async Task<string> ShowSelectListPopupAsync(List<SelectionModel> selection, string title = null, string selectedValue = null)
        {

            // Items whose Value equals selectedValue are flagged in the caller's own list, and
            // flags already set on other items are left as they are.
            if (!string.IsNullOrEmpty(selectedValue))
            {
                foreach(var item in selection)
                {
                    if(selectedValue == item.Value)
                    {
                        item.IsSelected = true;
                    }
                }
            }

            var popup = new LorbeTra.Mobile.Page.PopupPages.ListPopupPage
            {
                Title = title,
                Selections = selection
            };
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup, true);


            var result = await popup.PopupClosedTask;

            // A null result gives null; otherwise the result's Value is returned as a string.
            if (result != null)
            {
                return result.Value.ToString();
            }

            return null;
        }

        public static async Task ShowLoadingPopupAsync(string loadingText = "Loading...")
        {
            loading = new LoadingPopupPage
            {
                LoadingText = loadingText
            };

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(loading, true);
        }

        public static async Task HideLoadingPopupAsync()
        {
            // Removes the first page of PopupStack only when its exact runtime type is
            // LoadingPopupPage, so any loading page qualifies, not just the one stored in loading.
            var page = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.FirstOrDefault();
            if (page != null && page.GetType() == typeof(LoadingPopupPage))
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(page, true);
            }
        }

        public static bool CheckIsALoadingPopup() {
            // An empty stack returns false. If the stored loading page is not on the stack, every
            // popup is popped. If it is there but not last, one popup is popped. Both cases return
            // true as soon as the pops are started, without waiting for them.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any()) {
                if (!Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(x => x == loading)) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                }
                else if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() != loading) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
                return true;
            }
            return false;
        }

        public static async Task ShowToastMessage(string message)
        {
        }

    }
}
