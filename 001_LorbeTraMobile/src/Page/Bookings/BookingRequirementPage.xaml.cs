using FFImageLoading.Forms;
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.Bookings
{
    public partial class BookingRequirementPage : ContentPage
    {
        public BookingRequirementPage()
        {
            InitializeComponent();
            // This replaces any content set by InitializeComponent, so only this layout is shown.
            // All bindings below have no explicit source, so they resolve against the
            // BindingContext the page passes down to its children.
            Content = new ScrollView { Content = BuildRequirementLayout() };
        }

        /// <summary>
        /// Builds the collect choice, the return choice with their address fields, and the fuel
        /// package rows, in that order on screen.
        /// </summary>
        private View BuildRequirementLayout()
        {
            var backButton = new ImageButton();
            backButton.SetBinding(ImageButton.CommandProperty, nameof(BookingRequirementPageModel.BackCommand));

            // These fields are assigned here rather than created locally, so they must stay
            // assigned before anything reads them after construction.
            pickupRB = CreateBoundRadioButton(nameof(BookingRequirementPageModel.IsSelfCollect));
            deliveryRB = CreateBoundRadioButton(nameof(BookingRequirementPageModel.IsPickupDeliveryEnabled));
            // The pickup address is shown only while IsPickupDeliveryEnabled is true. Tapping it
            // runs SelectPickupAddressCommand.
            PickupAddressField = CreateAddressField(
                nameof(BookingRequirementPageModel.IsPickupDeliveryEnabled),
                nameof(BookingRequirementPageModel.SelectPickupAddressCommand),
                nameof(BookingRequirementPageModel.PickupAddress));

            selfReturn = CreateBoundRadioButton(nameof(BookingRequirementPageModel.IsSelfReturn));
            returnDeliveryRB = CreateBoundRadioButton(nameof(BookingRequirementPageModel.IsReturnDeliveryEnabled));
            ReturnAddressField = CreateAddressField(
                nameof(BookingRequirementPageModel.IsReturnDeliveryEnabled),
                nameof(BookingRequirementPageModel.SelectReturnAddressCommand),
                nameof(BookingRequirementPageModel.ReturnAddress));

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

            var layout = new StackLayout();
            layout.Children.Add(backButton);
            // Both collect options bind the same command with no parameter. The command cannot
            // tell which row was tapped, so it has to work out the new choice from the page
            // model's own state.
            layout.Children.Add(CreateOption(pickupRB, nameof(BookingRequirementPageModel.SelectCollectMethodCommand)));
            layout.Children.Add(CreateOption(deliveryRB, nameof(BookingRequirementPageModel.SelectCollectMethodCommand)));
            layout.Children.Add(PickupAddressField);
            // The return options follow the same rule as the collect options: one shared command,
            // no parameter.
            layout.Children.Add(CreateOption(selfReturn, nameof(BookingRequirementPageModel.SelectReturnMethodCommand)));
            layout.Children.Add(CreateOption(returnDeliveryRB, nameof(BookingRequirementPageModel.SelectReturnMethodCommand)));
            layout.Children.Add(ReturnAddressField);
            layout.Children.Add(km10Row);
            layout.Children.Add(km50Row);
            return layout;
        }

        /// <summary>
        /// IsChecked uses the default binding mode. Checked state therefore follows the page model,
        /// and the page model must keep the two options in each pair exclusive.
        /// </summary>
        private static RadioButton CreateBoundRadioButton(string isCheckedPath)
        {
            var radioButton = new RadioButton();
            radioButton.SetBinding(RadioButton.IsCheckedProperty, isCheckedPath);
            return radioButton;
        }

        private static Grid CreateOption(RadioButton radioButton, string commandPath)
        {
            var option = new Grid();
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            option.GestureRecognizers.Add(tap);
            option.Children.Add(radioButton);
            return option;
        }

        /// <summary>
        /// Visibility, the tap command and the label text all come from the page model, so hiding
        /// the field and clearing the address are separate concerns there.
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

        private static Label CreateBoundLabel(string textPath)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private static Button CreateBoundButton(string text, string commandPath)
        {
            var button = new Button { Text = text };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }
    }
}
