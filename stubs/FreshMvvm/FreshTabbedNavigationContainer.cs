// Stand-in for FreshMvvm's FreshTabbedNavigationContainer: tabs, each a navigation stack of its own.
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshTabbedNavigationContainer : TabbedPage, IFreshNavigationContainer
    {
        private readonly string _navigationServiceName;

        public FreshTabbedNavigationContainer()
        {
            _navigationServiceName = "DefaultNavigationServiceName";
            FreshNavigationContainers.Register(_navigationServiceName, this);
        }

        /// <summary>
        /// Adds a tab showing the page of page model T, initialised with data.
        /// </summary>
        public Page AddTab<T>(string title, string icon, object data = null) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel(typeof(T), data, null, _navigationServiceName);
            var tab = new NavigationPage(page)
            {
                Title = title
            };
            if (!string.IsNullOrEmpty(icon))
            {
                tab.IconImageSource = icon;
            }

            Children.Add(tab);
            return tab;
        }

        /// <summary>
        /// Pages are pushed onto the selected tab's stack.
        /// </summary>
        INavigation IFreshNavigationContainer.CurrentNavigation => CurrentPage?.Navigation;
    }
}
