// Stand-in for FreshMvvm's PageModelCoreMethods: pushes and pops pages for one page model.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        private readonly Page _currentPage;
        private readonly FreshBasePageModel _currentPageModel;

        public PageModelCoreMethods(Page currentPage, FreshBasePageModel pageModel)
        {
            _currentPage = currentPage;
            _currentPageModel = pageModel;
        }

        /// <summary>
        /// The page's own Navigation, which reaches the navigation page it is in. When the page
        /// model belongs to a named container, that container's current stack is used, so a
        /// container that replaced an older one of the same name gets the new pages.
        /// </summary>
        private INavigation Navigation
        {
            get
            {
                var container = FreshNavigationContainers.Find(_currentPageModel.CurrentNavigationServiceName);
                return container?.CurrentNavigation ?? _currentPage.Navigation;
            }
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _currentPage.DisplayAlert(title, message, cancel);
        }

        public Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel
        {
            return PushPageModel<T>(null, false, animate);
        }

        public async Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var navigation = Navigation;
            var page = FreshPageModelResolver.ResolvePageModel(typeof(T), data, _currentPageModel,
                _currentPageModel.CurrentNavigationServiceName);

            if (modal)
            {
                await navigation.PushModalAsync(page, animate);
            }
            else
            {
                await navigation.PushAsync(page, animate);
            }
        }

        public async Task PopPageModel(bool modal = false, bool animate = true)
        {
            var navigation = Navigation;
            if (modal)
            {
                await navigation.PopModalAsync(animate);
            }
            else
            {
                await navigation.PopAsync(animate);
            }
        }

        public async Task PopPageModel(object data, bool modal = false, bool animate = true)
        {
            await PopPageModel(modal, animate);
            if (data != null)
            {
                _currentPageModel.PreviousPageModel?.ReverseInit(data);
            }
        }
    }
}
