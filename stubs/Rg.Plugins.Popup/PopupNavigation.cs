// Stand-in for Rg.Plugins.Popup's PopupNavigation: the stack of popups shown over the app.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        /// <summary>
        /// The popups shown, bottom first.
        /// </summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        public static IReadOnlyList<PopupPage> PopupStack => Instance.PopupStack;
    }

    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_stack)
                {
                    return _stack.ToArray();
                }
            }
        }

        /// <summary>
        /// Puts the page on top, parented to the application so its resources resolve, and
        /// tells it that it appears.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
            {
                if (_stack.Contains(page))
                {
                    return Fail("The page has been pushed already. Pop or remove the page before pushing it again.");
                }

                _stack.Add(page);
            }

            page.Parent = Application.Current;
            ((IPageController)page).SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_stack)
            {
                if (_stack.Count == 0)
                {
                    return Fail("No page in the popup stack.");
                }

                top = _stack[_stack.Count - 1];
            }

            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (_stack)
            {
                if (_stack.Count == 0)
                {
                    throw new InvalidOperationException("No page in the popup stack.");
                }

                pages = _stack.ToArray();
            }

            for (var i = pages.Length - 1; i >= 0; i--)
            {
                await RemovePageAsync(pages[i], animate);
            }
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
            {
                if (!_stack.Remove(page))
                {
                    return Fail("The page has not been pushed yet or has been removed already.");
                }
            }

            ((IPageController)page).SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }

        private static Task Fail(string message)
        {
            var failed = new TaskCompletionSource<bool>();
            failed.SetException(new InvalidOperationException(message));
            return failed.Task;
        }
    }
}
