// Stand-in for Xamarin.CommunityToolkit.Markup's Bind extension: binds a property and returns the object for chaining.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Markup
{
    public static class BindableObjectExtensions
    {
        public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".", string stringFormat = null, object source = null)
            where TBindable : BindableObject
        {
            bindable.SetBinding(targetProperty, new Binding(path, stringFormat: stringFormat, source: source));
            return bindable;
        }
    }
}
