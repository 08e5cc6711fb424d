/*
 * Builds the car-details page, giving five bindable layouts their item templates in the
 * constructor after InitializeComponent, which must run first so the named layouts exist. The
 * petrol template draws each item as a tappable frame whose color and tap command come from
 * bindings, and routes the tap to the page-level view model rather than to the item.
 */
using FreshMvvm;
using LorbeTra.Mobile.PageModel.OwnerCars;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.OwnerCars
{
    public partial class OwnerCarDetails2Page : ContentPage
    {
        public OwnerCarDetails2Page()
        {
            InitializeComponent();

            // Keeps page content clear of the iOS notch and home-indicator areas.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>()
                .SetUseSafeArea(true);

            BindableLayout.SetItemTemplate(SeatsLayout, CreateSeatsTypeTemplate());
            BindableLayout.SetItemTemplate(TranmissionLayout, CreateTranmissionTypeTemplate());
            BindableLayout.SetItemTemplate(PetrolLayout, CreatePetrolTypeItemTemplate());
            BindableLayout.SetItemTemplate(DriveTrainLayout, CreateDriveTrainItemTemplate());
            BindableLayout.SetItemTemplate(FeaturesLayout, CreateFeatureItemTemplate());
        }

        private void StackLayout_BindingContextChanged(object sender, System.EventArgs e)
        {
            PetrolButtonClick(PetrolLayout);
        }

        /// <summary>
        /// Sets PetrolLayout to white and then colors the given layout. When it is called with
        /// PetrolLayout itself, as the binding-context handler does, the layout ends up blue.
        /// </summary>
        private void PetrolButtonClick(StackLayout frame)
        {
            PetrolLayout.BackgroundColor = Color.FromHex("#FFFFFF");
            frame.BackgroundColor = Color.FromHex("#1271EE");
        }

        private DataTemplate CreatePetrolTypeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = (Style)FindResource("Field"),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "FormattedValue");

                var frame = new Frame
                {
                    CornerRadius = 5f,
                    HasShadow = false,
                    Padding = new Thickness(15, 5),
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = label
                };
                // The frame's color follows the item's IsSelected flag through the converter
                // resource.
                frame.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty,
                    new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectBoolToObjectConverter")));
                // Each frame's binding context is its item, so the command is reached through
                // PetrolLayout's binding context, which is the page model.
                frame.SetBinding(TouchEffect.CommandProperty,
                    new Binding("BindingContext.SelectPetrolTypeCommand", source: PetrolLayout));
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                // The "." path passes the tapped item itself as the command parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                return frame;
            });
        }
    }
}
