// Stand-in for FreshMvvm's FreshPageModelResolver: builds a page and its page model by name.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        private static readonly ConcurrentDictionary<Type, Type> PageTypes = new ConcurrentDictionary<Type, Type>();

        public static Page ResolvePageModel<T>() where T : FreshBasePageModel
        {
            return ResolvePageModel(typeof(T), null, null, null);
        }

        /// <summary>
        /// Creates the page named after the page model, the page model through FreshIOC, binds
        /// them together and calls Init(data).
        /// </summary>
        internal static Page ResolvePageModel(Type pageModelType, object data, FreshBasePageModel previous, string navigationServiceName)
        {
            var pageType = PageTypes.GetOrAdd(pageModelType, FindPageType);
            var page = (Page)Activator.CreateInstance(pageType);
            var pageModel = (FreshBasePageModel)((FreshIOCContainer)FreshIOC.Container).Resolve(pageModelType);

            pageModel.PreviousPageModel = previous;
            pageModel.CurrentNavigationServiceName = navigationServiceName;
            page.BindingContext = pageModel;
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(page, pageModel);
            pageModel.WireEvents(page);
            pageModel.Init(data);
            return page;
        }

        /// <summary>
        /// XPageModel (or XModel) maps to the page class XPage anywhere in the page model's assembly.
        /// </summary>
        private static Type FindPageType(Type pageModelType)
        {
            var name = pageModelType.Name;
            string pageName;
            if (name.EndsWith("PageModel", StringComparison.Ordinal))
            {
                pageName = name.Substring(0, name.Length - "PageModel".Length) + "Page";
            }
            else if (name.EndsWith("Model", StringComparison.Ordinal))
            {
                pageName = name.Substring(0, name.Length - "Model".Length) + "Page";
            }
            else
            {
                throw new InvalidOperationException($"{pageModelType.FullName} is not named like a page model (XPageModel).");
            }

            var pageType = pageModelType.Assembly.GetTypes().FirstOrDefault(t => t.Name == pageName && !t.IsAbstract && typeof(Page).IsAssignableFrom(t));
            if (pageType == null)
            {
                throw new InvalidOperationException($"No page named {pageName} found for {pageModelType.FullName}.");
            }

            return pageType;
        }
    }
}
