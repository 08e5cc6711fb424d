/*
 * Builds the visual tree for one airport item on the home page. The item is a 150 by 150 rounded
 * card whose grid shows the airport picture filling the card, with the airport name over its lower
 * edge. LoadDataTemplate creates the elements and resolves shared styles and colours through
 * ProvideStaticResource. It wires bindings made by CreateBinding to static getter, setter and
 * source functions that read an AirportViewModel item. Resource lookups search the passed elements
 * followed by parentValues, so that array must be set before LoadDataTemplate runs.
 */
namespace LorbeTra.Mobile.Page.General
{
    public partial class HomePage : Xamarin.Forms.ContentPage
    {
        private sealed partial class iq
        {
            /// <summary>
            /// Ancestors appended after the template's own elements during static resource lookup;
            /// it must be non-null when LoadDataTemplate runs, because ProvideStaticResource reads
            /// its Length.
            /// </summary>
            internal object[] parentValues;
            internal LorbeTra.Mobile.Page.General.HomePage root;
            public iq() {}

            /// <summary>
            /// Creates new element instances on every call, so each list item gets its own card;
            /// the PancakeView root is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Xamarin.Forms.PancakeView.PancakeView carCard = new Xamarin.Forms.PancakeView.PancakeView ();
                Xamarin.Forms.Grid cardGrid = new Xamarin.Forms.Grid ();
                FFImageLoading.Forms.CachedImage airportImage = new FFImageLoading.Forms.CachedImage ();
                Xamarin.Forms.Label airportNameLabel = new Xamarin.Forms.Label ();

                // A name scope rooted at the card lets "CarCard" resolve inside this item without
                // clashing with the cards of other items.
                Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope ();
                Xamarin.Forms.Internals.NameScope.SetNameScope (carCard, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName ("CarCard", carCard);
                // Keeps any StyleId that is already present and only fills in a missing one.
                if (carCard.StyleId == null)
                    carCard.StyleId = "CarCard";
                // The string "18" converts to a corner radius of 18 on all four corners.
                carCard.SetValue (Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new Xamarin.Forms.CornerRadiusTypeConverter ().ConvertFromInvariantString ("18"));
                // Thickness arguments are left, top, right, bottom, so the card gets 10 above and
                // below and nothing at the sides.
                carCard.SetValue (Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness (0d, 10d, 0d, 10d));
                carCard.SetValue (Xamarin.Forms.VisualElement.WidthRequestProperty, 150d);
                carCard.SetValue (Xamarin.Forms.VisualElement.HeightRequestProperty, 150d);
                carCard.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
                carCard.SetValue (Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
                // The two numbers are the line and column reported through the line info provider
                // if the lookup fails; only the card is passed as a target because it is the root.
                carCard.Style = (Xamarin.Forms.Style)ProvideStaticResource ("ShadowCake", Xamarin.Forms.VisualElement.StyleProperty, nameScope, 324, 221, carCard);

                // Passes cardGrid and then carCard ahead of parentValues. The grid is not attached
                // to the card until its content is set at the end, so the lookup cannot reach the
                // card's resources through the grid itself.
                cardGrid.BackgroundColor = (Xamarin.Forms.Color)ProvideStaticResource ("PrimaryBackgroundColor", Xamarin.Forms.VisualElement.BackgroundColorProperty, nameScope, 325, 59, cardGrid, carCard);
                // Binds the TouchEffect command attached property to the item's
                // ClickAirportCommand; each binding pairs the path with typed getter and setter
                // functions.
                cardGrid.SetBinding (Xamarin.CommunityToolkit.Effects.TouchEffect.CommandProperty,
                    CreateBinding<System.Windows.Input.ICommand> ("ClickAirportCommand", GetClickAirportCommand, SetClickAirportCommand, GetClickAirportCommandSource));

                // Decodes the image at the size it is displayed rather than at full resolution.
                airportImage.SetValue (FFImageLoading.Forms.CachedImage.DownsampleToViewSizeProperty, true);
                airportImage.SetBinding (FFImageLoading.Forms.CachedImage.SourceProperty,
                    CreateBinding<string> ("ImageUrl", GetImageUrl, SetImageUrl, GetImageUrlSource));
                airportImage.SetValue (FFImageLoading.Forms.CachedImage.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
                airportImage.SetValue (Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
                airportImage.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
                // The image is added before the label, and a Grid draws later children above
                // earlier ones in the same cell, so the name is drawn over the picture.
                cardGrid.Children.Add (airportImage);

                airportNameLabel.SetBinding (Xamarin.Forms.Label.TextProperty,
                    CreateBinding<string> ("AirportName", GetAirportName, SetAirportName, GetAirportNameSource));
                airportNameLabel.Style = (Xamarin.Forms.Style)ProvideStaticResource ("SecondaryText", Xamarin.Forms.VisualElement.StyleProperty, nameScope, 335, 93, airportNameLabel, cardGrid, carCard);
                airportNameLabel.TextColor = (Xamarin.Forms.Color)ProvideStaticResource ("PrimaryBackgroundColor", Xamarin.Forms.Label.TextColorProperty, nameScope, 335, 132, airportNameLabel, cardGrid, carCard);
                // EndAndExpand pushes the label to the bottom of the card; the two-value Thickness
                // gives 10 left and right and 5 top and bottom.
                airportNameLabel.SetValue (Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.EndAndExpand);
                airportNameLabel.SetValue (Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness (10d, 5d));
                cardGrid.Children.Add (airportNameLabel);

                // The content is set last, after all children and bindings are in place.
                carCard.SetValue (Xamarin.Forms.ContentView.ContentProperty, cardGrid);
                return carCard;
            }

            private object ProvideStaticResource (string key, Xamarin.Forms.BindableProperty property, Xamarin.Forms.Internals.INameScope nameScope, int line, int column, params object[] targets)
            {
                Xamarin.Forms.Xaml.StaticResourceExtension extension = new Xamarin.Forms.Xaml.StaticResourceExtension ();
                extension.Key = key;

                // Orders the targets innermost first, followed by the parents. For example, three
                // targets and two parent values give a five-element array with the first target at
                // index 0 and the parents at indexes 3 and 4.
                object[] objectAndParents = new object[targets.Length + parentValues.Length];
                System.Array.Copy (targets, 0, objectAndParents, 0, targets.Length);
                System.Array.Copy (parentValues, 0, objectAndParents, targets.Length, parentValues.Length);

                Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueTarget = new Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (objectAndParents, property, nameScope);
                Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
                serviceProvider.Add (typeof(Xamarin.Forms.Xaml.IProvideValueTarget), valueTarget);
                serviceProvider.Add (typeof(Xamarin.Forms.Xaml.IReferenceProvider), valueTarget);
                // Resolves type names using the prefixes from CreateNamespaceResolver, with this
                // class's assembly used for CLR namespaces that name no assembly.
                serviceProvider.Add (typeof(Xamarin.Forms.Xaml.IXamlTypeResolver), new Xamarin.Forms.Xaml.Internals.XamlTypeResolver (CreateNamespaceResolver (), System.Reflection.IntrospectionExtensions.GetTypeInfo (typeof (LorbeTra.Mobile.Page.General.HomePage.iq)).Assembly));
                serviceProvider.Add (typeof(Xamarin.Forms.Xaml.IXmlLineInfoProvider), new Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider (new Xamarin.Forms.Xaml.XmlLineInfo (line, column)));
                // The extension looks up the key in the resources of the supplied objects; a
                // missing key raises an error that carries the line and column given above.
                return ((Xamarin.Forms.Xaml.IMarkupExtension)extension).ProvideValue (serviceProvider);
            }

            /// <summary>
            /// Builds a new resolver on each call that maps XAML prefixes to XML or CLR namespaces;
            /// the empty prefix is the default namespace.
            /// </summary>
            private static Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver CreateNamespaceResolver ()
            {
                Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver resolver = new Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver ();
                resolver.Add ("", "http://xamarin.com/schemas/2014/forms");
                resolver.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                resolver.Add ("carousel", "clr-namespace:CarouselView.FormsPlugin.Abstractions;assembly=CarouselView.FormsPlugin.Abstractions");
                resolver.Add ("shimmer", "clr-namespace:Syncfusion.XForms.Shimmer;assembly=Syncfusion.Core.XForms");
                resolver.Add ("template", "clr-namespace:LorbeTra.Mobile.Templates");
                resolver.Add ("enum", "clr-namespace:LorbeTra.Mobile.Enum");
                resolver.Add ("tabView", "clr-namespace:Syncfusion.XForms.TabView;assembly=Syncfusion.SfTabView.XForms");
                resolver.Add ("converters", "clr-namespace:Xamarin.CommunityToolkit.Converters;assembly=Xamarin.CommunityToolkit");
                resolver.Add ("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                resolver.Add ("localPm", "clr-namespace:LorbeTra.Mobile.PageModel.General");
                resolver.Add ("generalVm", "clr-namespace:LorbeTra.Mobile.ViewModel.General");
                resolver.Add ("carVm", "clr-namespace:LorbeTra.Mobile.ViewModel.Cars");
                resolver.Add ("bookingVm", "clr-namespace:LorbeTra.Mobile.ViewModel.Bookings");
                resolver.Add ("tripVM", "clr-namespace:LorbeTra.Mobile.ViewModel.Trips");
                resolver.Add ("announcementVM", "clr-namespace:LorbeTra.Mobile.ViewModel.Announcement");
                resolver.Add ("yummy", "clr-namespace:Xamarin.Forms.PancakeView;assembly=Xamarin.Forms.PancakeView");
                resolver.Add ("xct", "http://xamarin.com/schemas/2020/toolkit");
                resolver.Add ("translate", "clr-namespace:LorbeTra.Mobile");
                resolver.Add ("ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core");
                return resolver;
            }

            private static Xamarin.Forms.BindingBase CreateBinding<TProperty> (string path,
                System.Func<LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel, System.ValueTuple<TProperty, bool>> getter,
                System.Action<LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel, TProperty> setter,
                System.Func<LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel, object> sourceHandler)
            {
                Xamarin.Forms.Xaml.BindingExtension binding = new Xamarin.Forms.Xaml.BindingExtension ();
                binding.Path = path;
                // The handler tuple tells the binding which object to watch for property changes
                // and under which property name. Here that object is always the AirportViewModel
                // item itself, as returned by the source functions.
                binding.TypedBinding = new Xamarin.Forms.Internals.TypedBinding<LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel, TProperty> (getter, setter,
                    new System.Tuple<System.Func<LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel, object>, string>[] { new System.Tuple<System.Func<LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel, object>, string> (sourceHandler, path) });
                // Providing the value with a null service provider returns the typed binding built
                // above.
                return ((Xamarin.Forms.Xaml.IMarkupExtension<Xamarin.Forms.BindingBase>)binding).ProvideValue (null);
            }

            /// <summary>
            /// A true flag means the value was read. A null item yields the default tuple of null
            /// and false, so the binding treats the value as unavailable instead of using null.
            /// </summary>
            private static System.ValueTuple<System.Windows.Input.ICommand, bool> GetClickAirportCommand (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport)
            {
                if (airport != null)
                    return new System.ValueTuple<System.Windows.Input.ICommand, bool> (airport.ClickAirportCommand, true);
                return default(System.ValueTuple<System.Windows.Input.ICommand, bool>);
            }

            /// <summary>
            /// Called only when the binding writes a value back; a null item is ignored rather than
            /// throwing.
            /// </summary>
            private static void SetClickAirportCommand (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport, System.Windows.Input.ICommand command)
            {
                if (airport != null)
                    airport.ClickAirportCommand = command;
            }

            /// <summary>
            /// Returns the item so the binding can watch it for changes to ClickAirportCommand.
            /// </summary>
            private static object GetClickAirportCommandSource (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport)
            {
                return airport;
            }

            /// <summary>
            /// Follows the same null-safe pattern as the command getter, here for the image URL.
            /// </summary>
            private static System.ValueTuple<string, bool> GetImageUrl (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport)
            {
                if (airport != null)
                    return new System.ValueTuple<string, bool> (airport.ImageUrl, true);
                return default(System.ValueTuple<string, bool>);
            }

            private static void SetImageUrl (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport, string imageUrl)
            {
                if (airport != null)
                    airport.ImageUrl = imageUrl;
            }

            private static object GetImageUrlSource (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport)
            {
                return airport;
            }

            /// <summary>
            /// Follows the same null-safe pattern for the airport name shown in the label.
            /// </summary>
            private static System.ValueTuple<string, bool> GetAirportName (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport)
            {
                if (airport != null)
                    return new System.ValueTuple<string, bool> (airport.AirportName, true);
                return default(System.ValueTuple<string, bool>);
            }

            private static void SetAirportName (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport, string airportName)
            {
                if (airport != null)
                    airport.AirportName = airportName;
            }

            private static object GetAirportNameSource (LorbeTra.Mobile.ViewModel.Bookings.AirportViewModel airport)
            {
                return airport;
            }
        }
    }
}
