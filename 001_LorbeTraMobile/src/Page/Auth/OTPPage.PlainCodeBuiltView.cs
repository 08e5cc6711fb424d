/*
 * Builds the OTP page in code rather than XAML, with every binding resolving against the page's
 * binding context. The back button and the "Change number" label run the same BackCommand. The
 * four single-digit entries bind two-way to FirstDigit through FourthDigit and share one
 * TextChanged handler, while each entry has its own backspace handler. The countdown label and the
 * "Resend OTP" label both bind to ContCountdown, the resend one through an inverted converter, so
 * only one of them shows at a time. Next stays disabled until ValidToSubmit is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Converters;
using LorbeTra.Mobile.CustomControl;
using HS_Framework.Toast;
using LorbeTra.Mobile.PageModel.Auth;
using LorbeTra.Mobile.ViewModel.Auth;

namespace LorbeTra.Mobile.Page.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPPage : ContentPage
    {
        /// <summary>
        /// Shared by every owner trigger, so the back button, labels and Next button all switch to
        /// this one colour together.
        /// </summary>
        private static readonly Color OwnerColor = Color.FromHex("#F57C00");

        public OTPPage()
        {
            this.Title = "OTP";
            // Calls the hand-written method below, which builds the whole view tree and assigns
            // entry to entry3.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var backButton = new Button
            {
                Text = "Back",
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            };
            backButton.SetBinding(Button.CommandProperty, nameof(OTPPageModel.BackCommand));

            var infoLabel = new Label
            {
                Text = "Enter the code sent to",
                HorizontalTextAlignment = TextAlignment.Center
            };

            var phoneLabel = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            phoneLabel.SetBinding(Label.TextProperty, nameof(OTPPageModel.PhoneNumber));

            var changeNumberLabel = new Label
            {
                Text = "Change number",
                HorizontalTextAlignment = TextAlignment.Center,
                TextDecorations = TextDecorations.Underline
            };

            AddOwnerTrigger(backButton, Button.TextColorProperty);
            AddOwnerTrigger(phoneLabel, Label.TextColorProperty);
            AddOwnerTrigger(changeNumberLabel, Label.TextColorProperty);

            var changeNumberTap = new TapGestureRecognizer();
            changeNumberTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(OTPPageModel.BackCommand));
            changeNumberLabel.GestureRecognizers.Add(changeNumberTap);

            entry = CreateDigitEntry(nameof(OTPPageModel.FirstDigit), nameof(entry), entry_OnBackspace);
            entry1 = CreateDigitEntry(nameof(OTPPageModel.SecondDigit), nameof(entry1), entry1_OnBackspace);
            entry2 = CreateDigitEntry(nameof(OTPPageModel.ThirdDigit), nameof(entry2), entry2_OnBackspace);
            entry3 = CreateDigitEntry(nameof(OTPPageModel.FourthDigit), nameof(entry3), entry3_OnBackspace);

            var digitsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 12,
                Children = { entry, entry1, entry2, entry3 }
            };

            var countdownLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            countdownLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(OTPPageModel.ContCountdown));
            countdownLabel.SetBinding(Label.TextProperty, nameof(OTPPageModel.CountDown));

            var resendLabel = new Label
            {
                Text = "Resend OTP",
                HorizontalTextAlignment = TextAlignment.Center,
                TextDecorations = TextDecorations.Underline
            };
            resendLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(OTPPageModel.ContCountdown), converter: new InvertedBoolConverter()));
            AddOwnerTrigger(resendLabel, Label.TextColorProperty);

            var resendTap = new TapGestureRecognizer();
            resendTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(OTPPageModel.ResendOTPCommand));
            resendLabel.GestureRecognizers.Add(resendTap);

            var nextButton = new Button
            {
                Text = "Next",
                TextColor = Color.White,
                CornerRadius = 8
            };
            AddOwnerTrigger(nextButton, VisualElement.BackgroundColorProperty);
            nextButton.SetBinding(VisualElement.IsEnabledProperty, nameof(OTPPageModel.ValidToSubmit));
            nextButton.SetBinding(Button.CommandProperty, nameof(OTPPageModel.NextCommand));

            Content = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 16,
                Children =
                {
                    backButton,
                    infoLabel,
                    phoneLabel,
                    changeNumberLabel,
                    digitsLayout,
                    countdownLabel,
                    resendLabel,
                    nextButton
                }
            };
        }

        /// <summary>
        /// MaxLength 1 keeps each box to a single digit. The ClassId tells entry_TextChanged which
        /// box to move on from.
        /// </summary>
        private OTPCustomEntry CreateDigitEntry(string path, string classId, OTPCustomEntry.BackspaceEventHandler onBackspace)
        {
            var digitEntry = new OTPCustomEntry
            {
                ClassId = classId,
                Keyboard = Keyboard.Numeric,
                MaxLength = 1,
                WidthRequest = 48,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // TwoWay so each typed digit flows back to the page model.
            digitEntry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
            // Each box gets its own backspace handler, but all four share the single TextChanged
            // handler added next.
            digitEntry.OnBackspace += onBackspace;
            digitEntry.TextChanged += entry_TextChanged;
            return digitEntry;
        }

        /// <summary>
        /// Tints the given property with OwnerColor only while the bound IsOwner is true; when it
        /// turns false the trigger reverts to the element's own value. The target type comes from
        /// the element itself, so one helper serves buttons and labels.
        /// </summary>
        private static void AddOwnerTrigger(VisualElement element, BindableProperty property)
        {
            var trigger = new DataTrigger(element.GetType())
            {
                Binding = new Binding(nameof(OTPPageModel.IsOwner)),
                Value = true
            };
            // The setter only applies while the trigger's condition holds, so the element's own
            // colour returns when IsOwner turns false.
            trigger.Setters.Add(new Setter { Property = property, Value = OwnerColor });
            element.Triggers.Add(trigger);
        }
    }
}
