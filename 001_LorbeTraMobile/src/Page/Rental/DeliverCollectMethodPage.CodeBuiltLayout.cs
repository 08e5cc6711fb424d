/*
 * Builds the screen for choosing how a rental is handed over at pickup and on return, either by
 * loading XAML and looking up four radio buttons by name, or by constructing the same controls in
 * code. Both paths assign the same four fields. The code-built bindings name no source, so they
 * resolve against the page's BindingContext using DeliverCollectMethodPageModel property names.
 */
using Xamarin.Forms;
using LorbeTra.Mobile.PageModel.Rental;

namespace LorbeTra.Mobile.Page.Rental
{
    public partial class DeliverCollectMethodPage : ContentPage
    {
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DeliverCollectMethodPage));
            // A name missing from the XAML leaves its field null, so later code must not assume
            // these are set.
            selfDeliverCB = this.FindByName<RadioButton>("selfDeliverCB");
            dasherDeliverCB = this.FindByName<RadioButton>("dasherDeliverCB");
            selfCollectCB = this.FindByName<RadioButton>("selfCollectCB");
            dasherCollectCB = this.FindByName<RadioButton>("dasherCollectCB");
        }

        private void InitializeLayout()
        {
            var backButton = new Button();
            backButton.SetBinding(Button.CommandProperty, nameof(DeliverCollectMethodPageModel.BackCommand));

            selfDeliverCB = new RadioButton();
            selfDeliverCB.SetBinding(RadioButton.IsCheckedProperty, nameof(DeliverCollectMethodPageModel.SelfDeliverCheck));

            dasherDeliverCB = new RadioButton();
            dasherDeliverCB.SetBinding(VisualElement.IsEnabledProperty, nameof(DeliverCollectMethodPageModel.IsDasherDeliveryEnabled));
            // While IsDasherDeliveryEnabled is false this dims the disabled option to half
            // opacity. When the value turns true the trigger drops its setter and the opacity goes
            // back to what it was.
            dasherDeliverCB.Triggers.Add(new DataTrigger(typeof(RadioButton))
            {
                Binding = new Binding(nameof(DeliverCollectMethodPageModel.IsDasherDeliveryEnabled)),
                Value = false,
                Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 } }
            });
            dasherDeliverCB.SetBinding(RadioButton.IsCheckedProperty, nameof(DeliverCollectMethodPageModel.DasherDeliverCheck));

            // Radio buttons with no group name are grouped by their parent layout, so each
            // section's pair excludes only each other.
            var pickupSection = new StackLayout
            {
                Children = { selfDeliverCB, dasherDeliverCB }
            };
            // The pickup choices show only while IsDeliveryPickup is true, and the return section
            // follows IsDeliveryReturn the same way.
            pickupSection.SetBinding(VisualElement.IsVisibleProperty, nameof(DeliverCollectMethodPageModel.IsDeliveryPickup));

            selfCollectCB = new RadioButton();
            selfCollectCB.SetBinding(RadioButton.IsCheckedProperty, nameof(DeliverCollectMethodPageModel.SelfCollectCheck));

            dasherCollectCB = new RadioButton();
            dasherCollectCB.SetBinding(VisualElement.IsEnabledProperty, nameof(DeliverCollectMethodPageModel.IsDasherCollectEnabled));
            dasherCollectCB.Triggers.Add(new DataTrigger(typeof(RadioButton))
            {
                Binding = new Binding(nameof(DeliverCollectMethodPageModel.IsDasherCollectEnabled)),
                Value = false,
                Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 } }
            });
            dasherCollectCB.SetBinding(RadioButton.IsCheckedProperty, nameof(DeliverCollectMethodPageModel.DasherCollectCheck));

            var returnSection = new StackLayout
            {
                Children = { selfCollectCB, dasherCollectCB }
            };
            returnSection.SetBinding(VisualElement.IsVisibleProperty, nameof(DeliverCollectMethodPageModel.IsDeliveryReturn));

            var confirmButton = new Button();
            confirmButton.SetBinding(Button.CommandProperty, nameof(DeliverCollectMethodPageModel.ConfirmAcceptBookingCommand));

            // Stacks back, pickup, return and confirm from top to bottom.
            Content = new StackLayout
            {
                Children = { backButton, pickupSection, returnSection, confirmButton }
            };
        }
    }
}
