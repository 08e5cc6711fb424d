// Stand-in for FreshMvvm's FreshNavigationContainer: a named navigation page that page models push onto.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshNavigationContainer : NavigationPage, IFreshNavigationContainer
    {
        public FreshNavigationContainer(Page page, string navigationServiceName) : base(page)
        {
            if (page.BindingContext is FreshBasePageModel pageModel)
            {
                pageModel.CurrentNavigationServiceName = navigationServiceName;
            }

            FreshNavigationContainers.Register(navigationServiceName, this);
        }

        INavigation IFreshNavigationContainer.CurrentNavigation => Navigation;
    }

    internal interface IFreshNavigationContainer
    {
        /// <summary>
        /// The navigation a page model of this container pushes onto and pops from.
        /// </summary>
        INavigation CurrentNavigation { get; }
    }

    /// <summary>
    /// The containers by name; a new container replaces the one of the same name.
    /// </summary>
    internal static class FreshNavigationContainers
    {
        private static readonly Dictionary<string, IFreshNavigationContainer> Containers = new Dictionary<string, IFreshNavigationContainer>();

        internal static void Register(string name, IFreshNavigationContainer container)
        {
            lock (Containers)
            {
                Containers[name] = container;
            }
        }

        internal static IFreshNavigationContainer Find(string name)
        {
            if (name == null)
            {
                return null;
            }

            lock (Containers)
            {
                return Containers.TryGetValue(name, out var container) ? container : null;
            }
        }
    }
}
