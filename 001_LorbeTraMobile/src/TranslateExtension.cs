/*
 * Two XAML markup extensions turn a resource key into localized text from AppResources, one taking
 * the key from Text and one from Placeholder. Each ProvideValue builds a ResourceManager over this
 * assembly and looks the key up in AppResources.Culture. A null key returns null, and
 * ResourceManager also returns null for a key it cannot find.
 */
using System;
using System.Resources;
using System.Reflection;

using LorbeTra.Mobile.Resources.Language;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile
{
    /// <summary>
    /// ContentProperty lets the key be written as the element's content rather than as a Text
    /// attribute.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "LorbeTra.Mobile.Resources.Language.AppResources";

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return null;

            var resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = resmgr.GetString(Text, AppResources.Culture);

            return translation;
        }
    }

    [ContentProperty("Placeholder")]
    public class TranslatePlaceHolderExtension : IMarkupExtension
    {
        const string ResourceId = "LorbeTra.Mobile.Resources.Language.AppResources";

        public string Placeholder { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Placeholder == null)
                return null;

            var resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            var translation = resmgr.GetString(Placeholder, AppResources.Culture);

            return translation;
        }
    }
}
