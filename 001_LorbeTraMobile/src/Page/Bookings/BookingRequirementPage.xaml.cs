/*
 * Builds the booking requirements screen in code and ties each control to a page model through
 * binding paths taken from BookingRequirementPageModel member names. BuildRequirementLayout stacks
 * the controls from top to bottom: a back button, the collect choice with its pickup address, the
 * return choice with its return address, three distance package rows and a Continue button. Each
 * small static helper creates one control and sets one or two bindings on it, so values and
 * commands reach the controls through the BindingContext the page receives. The radio buttons and
 * address fields are also kept in fields of the class.
 */
using FFImageLoading.Forms;
using LorbeTra.Mobile.PageModel.Bookings;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Bookings
{
    public partial class BookingRequirementPage : ContentPage
    {
        /// <summary>
        /// The layout sits in a ScrollView so that the stack of options can scroll on screens too
        /// short to show it all at once.
        /// </summary>
        public BookingRequirementPage()
        {
            // All bindings below have no explicit source, so they resolve against the
            // BindingContext the page passes down to its children.
            Content = new ScrollView { Content = BuildRequirementLayout() };
        }

        /// <summary>
        /// Returns one vertical StackLayout, and controls appear on screen in the order they are
        /// added below.
        /// </summary>
        private View BuildRequirementLayout()
        {
            var backButton = new ImageButton();
            backButton.SetBinding(ImageButton.CommandProperty, nameof(BookingRequirementPageModel.BackCommand));

            pickupRB = CreateBoundRadioButton(AppResources.SelfPickup, nameof(BookingRequirementPageModel.IsSelfCollect));
            // Checking delivery unchecks self pickup in their group (IsSelfCollect turns false); delivery is offered while it is enabled.
            pickupRB.GroupName = "collect";
            // Delivery has no IsChecked binding, so its checked state comes from the user's tap
            // and from the shared "collect" group.
            deliveryRB = new RadioButton { Content = AppResources.CarDelivery, GroupName = "collect" };
            deliveryRB.SetBinding(IsEnabledProperty, nameof(BookingRequirementPageModel.IsPickupDeliveryEnabled));
            // The pickup address field is shown by the same IsPickupDeliveryEnabled flag that
            // enables deliveryRB, so it appears whenever delivery is available, whether or not
            // delivery is the checked option.
            PickupAddressField = CreateAddressField(
                nameof(BookingRequirementPageModel.IsPickupDeliveryEnabled),
                nameof(BookingRequirementPageModel.SelectPickupAddressCommand),
                nameof(BookingRequirementPageModel.PickupAddress));

            selfReturn = CreateBoundRadioButton(AppResources.SelfReturn, nameof(BookingRequirementPageModel.IsSelfReturn));
            // A group name separate from "collect" keeps the two pairs independent, so checking a
            // return option leaves the collect choice as it was.
            selfReturn.GroupName = "return";
            returnDeliveryRB = new RadioButton { Content = AppResources.CarDelivery, GroupName = "return" };
            returnDeliveryRB.SetBinding(IsEnabledProperty, nameof(BookingRequirementPageModel.IsReturnDeliveryEnabled));
            // Mirrors the pickup field, with IsReturnDeliveryEnabled controlling both its
            // visibility and whether returnDeliveryRB is enabled.
            ReturnAddressField = CreateAddressField(
                nameof(BookingRequirementPageModel.IsReturnDeliveryEnabled),
                nameof(BookingRequirementPageModel.SelectReturnAddressCommand),
                nameof(BookingRequirementPageModel.ReturnAddress));

            // Each package row shows, from left to right, the total, the price, a minus button,
            // the fuel package label and a plus button. The 50 and 100 km rows repeat this with
            // their own properties and commands, so a change to one row's layout has to be made in
            // all three.
            var km10Row = new StackLayout { Orientation = StackOrientation.Horizontal };
            km10Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.KM10Total)));
            km10Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.KM10Price)));
            km10Row.Children.Add(CreateBoundButton("-", nameof(BookingRequirementPageModel.Minus10KmCommand)));
            km10Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.Km10FuelPackage)));
            km10Row.Children.Add(CreateBoundButton("+", nameof(BookingRequirementPageModel.Add10KmCommand)));

            var km50Row = new StackLayout { Orientation = StackOrientation.Horizontal };
            km50Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.KM50Total)));
            km50Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.KM50Price)));
            km50Row.Children.Add(CreateBoundButton("-", nameof(BookingRequirementPageModel.Minus50KmCommand)));
            km50Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.Km50FuelPackage)));
            km50Row.Children.Add(CreateBoundButton("+", nameof(BookingRequirementPageModel.Add50KmCommand)));

            var km100Row = new StackLayout { Orientation = StackOrientation.Horizontal };
            km100Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.KM100Total)));
            km100Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.KM100Price)));
            km100Row.Children.Add(CreateBoundButton("-", nameof(BookingRequirementPageModel.Minus100KmCommand)));
            km100Row.Children.Add(CreateBoundLabel(nameof(BookingRequirementPageModel.Km100FuelPackage)));
            km100Row.Children.Add(CreateBoundButton("+", nameof(BookingRequirementPageModel.Add100KmCommand)));

            var layout = new StackLayout();
            layout.Children.Add(backButton);
            // Both collect options bind the same command; the parameter tells it which row was
            // tapped ("self" for self pickup, anything else for delivery).
            layout.Children.Add(new Label { Text = AppResources.CarCollectMethod });
            layout.Children.Add(CreateOption(pickupRB, nameof(BookingRequirementPageModel.SelectCollectMethodCommand), "self"));
            layout.Children.Add(CreateOption(deliveryRB, nameof(BookingRequirementPageModel.SelectCollectMethodCommand), "delivery"));
            layout.Children.Add(PickupAddressField);
            // The return options follow the same rule as the collect options: one shared command,
            // told the row by its parameter.
            layout.Children.Add(new Label { Text = AppResources.CarReturnMethod });
            layout.Children.Add(CreateOption(selfReturn, nameof(BookingRequirementPageModel.SelectReturnMethodCommand), "self"));
            layout.Children.Add(CreateOption(returnDeliveryRB, nameof(BookingRequirementPageModel.SelectReturnMethodCommand), "delivery"));
            layout.Children.Add(ReturnAddressField);
            layout.Children.Add(new Label { Text = AppResources.TravelPackage });
            layout.Children.Add(km10Row);
            layout.Children.Add(km50Row);
            layout.Children.Add(km100Row);
            // Continue is added last, below the package rows, and the page runs no check of its
            // own before invoking ContinueCommand.
            layout.Children.Add(CreateBoundButton(AppResources.Continue, nameof(BookingRequirementPageModel.ContinueCommand)));
            return layout;
        }

        /// <summary>
        /// Binds only IsChecked; the caller sets GroupName afterwards, as it does for pickupRB and
        /// selfReturn.
        /// </summary>
        private static RadioButton CreateBoundRadioButton(string text, string isCheckedPath)
        {
            var radioButton = new RadioButton { Content = text };
            radioButton.SetBinding(RadioButton.IsCheckedProperty, isCheckedPath);
            return radioButton;
        }

        /// <summary>
        /// The parameter is fixed when the option is built and never changes. The tap recognizer
        /// sits on the Grid that wraps the radio button, and its command is resolved by path from
        /// the BindingContext.
        /// </summary>
        private static Grid CreateOption(RadioButton radioButton, string commandPath, string commandParameter)
        {
            var option = new Grid();
            var tap = new TapGestureRecognizer { CommandParameter = commandParameter };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            option.GestureRecognizers.Add(tap);
            option.Children.Add(radioButton);
            return option;
        }

        /// <summary>
        /// Builds a tappable Grid holding one label bound to the address text. A tap invokes the
        /// select-address command with no parameter, and the whole field, label included, hides
        /// when the visibility flag is false.
        /// </summary>
        private static Grid CreateAddressField(string isVisiblePath, string commandPath, string addressPath)
        {
            var field = new Grid();
            field.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            field.GestureRecognizers.Add(tap);
            field.Children.Add(CreateBoundLabel(addressPath));
            return field;
        }

        /// <summary>
        /// Binds only Text, with no converter or format string, so the label shows the page model
        /// value exactly as the binding turns it into text.
        /// </summary>
        private static Label CreateBoundLabel(string textPath)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Sets fixed text and binds the command. Xamarin.Forms disables a button whose command
        /// reports CanExecute as false, so the page model can block a plus, minus or Continue
        /// button this way.
        /// </summary>
        private static Button CreateBoundButton(string text, string commandPath)
        {
            var button = new Button { Text = text };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }
    }
}
