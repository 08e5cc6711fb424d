/*
 * Builds the profile-editing screen in code as one scrolling column, with every control bound by
 * property name to members of the page model. The constructor makes this tree the page content,
 * and the bindings resolve against whatever BindingContext the page gets. Taps on the avatar and
 * the state box, and the back and update buttons, forward to page-model commands. The text entries
 * push edits back to the model.
 */
using LorbeTra.Mobile.PageModel.Auth;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class EditProfilePage:ContentPage
    {
        /// <summary>
        /// Unlike the other controls, the four address entries are held in fields, so they stay
        /// reachable after BuildLayout returns.
        /// </summary>
        Entry Address1Field, Address2Field, CityField, PostCodeField;

        public EditProfilePage()
        {
            // Each bound control inherits the page's BindingContext, so these bindings resolve
            // whenever that context is assigned, before or after this line.
            Content = BuildLayout();
        }

        View BuildLayout()
        {
            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, nameof(EditProfilePageModel.BackCommand));

            var coverImage = new Image { Aspect = Aspect.AspectFill, HeightRequest = 160 };
            coverImage.SetBinding(Image.SourceProperty, nameof(EditProfilePageModel.UploadedImage));

            var avatarImage = new Image { Aspect = Aspect.AspectFill };
            // Both the cover and the avatar bind to UploadedImage, so they always show the same
            // picture.
            avatarImage.SetBinding(Image.SourceProperty, nameof(EditProfilePageModel.UploadedImage));

            // A corner radius of 50 is half of the 100 by 100 size, which clips the image to a
            // circle.
            var avatar = new PancakeView
            {
                CornerRadius = 50,
                HeightRequest = 100,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Center,
                Content = avatarImage
            };
            var avatarTap = new TapGestureRecognizer();
            avatarTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(EditProfilePageModel.PopImageCommand));
            avatar.GestureRecognizers.Add(avatarTap);

            var nameLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, nameof(EditProfilePageModel.Name));

            var licenseLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            // The format shows a two-digit day, an abbreviated month name and a four-digit year.
            // These specifiers take effect only when the bound value is a date type.
            licenseLabel.SetBinding(Label.TextProperty, nameof(EditProfilePageModel.LicenseExpiryDate), stringFormat: "License expires {0:dd MMM yyyy}");

            Address1Field = new Entry { Placeholder = "Address 1" };
            // Entry text binds two-way by default, so typing writes straight into the page model's
            // Address1.
            Address1Field.SetBinding(Entry.TextProperty, nameof(EditProfilePageModel.Address1));

            Address2Field = new Entry { Placeholder = "Address 2" };
            Address2Field.SetBinding(Entry.TextProperty, nameof(EditProfilePageModel.Address2));

            CityField = new Entry { Placeholder = "City" };
            CityField.SetBinding(Entry.TextProperty, nameof(EditProfilePageModel.City));

            PostCodeField = new Entry { Placeholder = "Postcode" };
            PostCodeField.SetBinding(Entry.TextProperty, nameof(EditProfilePageModel.Postcode));

            var stateLabel = new Label { VerticalOptions = LayoutOptions.Center };
            stateLabel.SetBinding(Label.TextProperty, nameof(EditProfilePageModel.State));

            // The state is shown in a read-only label. The padded frame around it is the tap
            // target that opens state selection through a command, so the state is never typed.
            var stateFrame = new Frame { Padding = new Thickness(10), HasShadow = false, Content = stateLabel };
            var stateTap = new TapGestureRecognizer();
            stateTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(EditProfilePageModel.SelectStateCommand));
            stateFrame.GestureRecognizers.Add(stateTap);

            // The message that the page model's address check sets.
            var addressErrorLabel = new Label { TextColor = Color.Red };
            addressErrorLabel.SetBinding(Label.TextProperty, nameof(EditProfilePageModel.AddressError));

            var phoneField = new Entry { Placeholder = "Phone", Keyboard = Keyboard.Telephone };
            phoneField.SetBinding(Entry.TextProperty, nameof(EditProfilePageModel.Phone));

            var emailField = new Entry { Placeholder = "Email", Keyboard = Keyboard.Email };
            emailField.SetBinding(Entry.TextProperty, nameof(EditProfilePageModel.Email));

            var updateButton = new Button { Text = "Update" };
            updateButton.SetBinding(Button.CommandProperty, nameof(EditProfilePageModel.UpdateAddressCommand));

            // Children appear top to bottom in this order. The ScrollView lets the column grow
            // taller than the screen.
            return new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Spacing = 10,
                    Children =
                    {
                        backButton,
                        coverImage,
                        avatar,
                        nameLabel,
                        licenseLabel,
                        Address1Field,
                        Address2Field,
                        CityField,
                        PostCodeField,
                        stateFrame,
                        addressErrorLabel,
                        phoneField,
                        emailField,
                        updateButton
                    }
                }
            };
        }

    }
}
