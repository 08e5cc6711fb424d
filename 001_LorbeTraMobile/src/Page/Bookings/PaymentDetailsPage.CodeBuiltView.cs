/*
 * Builds the payment screen in code, binding each control by property name to the page's
 * BindingContext; nameof on PaymentDetailsPageModel supplies only the names. CreateTap turns
 * labels and rows into command triggers. CreateAmountRow builds the caption-and-amount rows of the
 * summary. Selection, totals and payment all run through the bound model's properties and
 * commands.
 */
using LorbeTra.Mobile.PageModel.Bookings;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Bookings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsPage : ContentPage
    {
        private CheckBox tosCB;

        public PaymentDetailsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Visibility and enabled states follow model flags: while IsPocketMoneyNotEnough is true,
        /// the credit option is disabled and the warning and top-up button are shown.
        /// </summary>
        private void InitializeComponent()
        {
            var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
            backButton.SetBinding(Button.CommandProperty, nameof(PaymentDetailsPageModel.BackCommand));

            var gatewayIndicator = new BoxView { Color = Color.Accent, WidthRequest = 12, HeightRequest = 12, VerticalOptions = LayoutOptions.Center };
            gatewayIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.IsPaymentGatewaySelected));
            var gatewayOption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = "Online Payment", HorizontalOptions = LayoutOptions.FillAndExpand }, gatewayIndicator }
            };
            gatewayOption.GestureRecognizers.Add(CreateTap(nameof(PaymentDetailsPageModel.SelectPaymentCommand), "paymentgateway"));

            var creditLabel = new Label();
            creditLabel.SetBinding(Label.TextProperty, nameof(PaymentDetailsPageModel.LorbeTraCredit), stringFormat: "{0:N2}");
            var pocketIndicator = new BoxView { Color = Color.Accent, WidthRequest = 12, HeightRequest = 12, VerticalOptions = LayoutOptions.Center };
            pocketIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.IsLorbetraPocketSelected));
            var pocketOption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = "Credit", HorizontalOptions = LayoutOptions.FillAndExpand }, creditLabel, pocketIndicator }
            };
            pocketOption.SetBinding(VisualElement.IsEnabledProperty, nameof(PaymentDetailsPageModel.IsPocketMoneyNotEnough), converter: new InvertedBoolConverter());
            pocketOption.GestureRecognizers.Add(CreateTap(nameof(PaymentDetailsPageModel.SelectPaymentCommand), "LorbeTraPocket"));

            var notEnoughLabel = new Label { Text = "Insufficient credit", TextColor = Color.Red };
            notEnoughLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.IsPocketMoneyNotEnough));

            var topupButton = new Button { Text = "Top Up" };
            topupButton.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.IsPocketMoneyNotEnough));
            topupButton.SetBinding(Button.CommandProperty, nameof(PaymentDetailsPageModel.TopupCommand));

            var voucherButton = new Button { Text = "Apply Voucher" };
            voucherButton.SetBinding(Button.CommandProperty, nameof(PaymentDetailsPageModel.GoVoucherPageCommand));

            var voucherCodeLabel = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            voucherCodeLabel.SetBinding(Label.TextProperty, nameof(PaymentDetailsPageModel.VoucherCode));
            var removeVoucherButton = new Button { Text = "Remove" };
            removeVoucherButton.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.VoucherCode), converter: new IsNotNullOrEmptyConverter());
            removeVoucherButton.SetBinding(Button.CommandProperty, nameof(PaymentDetailsPageModel.RemoveVoucherCommand));
            var voucherRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { voucherCodeLabel, removeVoucherButton }
            };

            var longTermDiscountRow = CreateAmountRow("Long Term Discount", nameof(PaymentDetailsPageModel.LongTermDiscountTotal));
            longTermDiscountRow.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.IsLongTermDiscountAvailable));

            var rushHourRow = CreateAmountRow("Rush Hour Commission", nameof(PaymentDetailsPageModel.RushCommissionRate));
            rushHourRow.SetBinding(VisualElement.IsVisibleProperty, nameof(PaymentDetailsPageModel.IsRushHourBooking));

            var bookingReminderLabel = new Label();
            bookingReminderLabel.SetBinding(Label.TextProperty, nameof(PaymentDetailsPageModel.BookingReminder));

            tosCB = new CheckBox { VerticalOptions = LayoutOptions.Center };
            tosCB.SetBinding(CheckBox.IsCheckedProperty, nameof(PaymentDetailsPageModel.IsTncChecked));
            var tosLabel = new Label { Text = "Terms of Service", TextColor = Color.Accent, VerticalOptions = LayoutOptions.Center };
            tosLabel.GestureRecognizers.Add(CreateTap(nameof(PaymentDetailsPageModel.OpenTosCommand)));
            var privacyLabel = new Label { Text = "Privacy Policy", TextColor = Color.Accent, VerticalOptions = LayoutOptions.Center };
            privacyLabel.GestureRecognizers.Add(CreateTap(nameof(PaymentDetailsPageModel.OpenPPCommand)));
            var bookingTncLabel = new Label { Text = "Booking Terms and Conditions", TextColor = Color.Accent };
            bookingTncLabel.GestureRecognizers.Add(CreateTap(nameof(PaymentDetailsPageModel.GoTncPageCommand)));

            var payButton = new Button { Text = "Pay Now" };
            payButton.SetBinding(Button.CommandProperty, nameof(PaymentDetailsPageModel.PayCommand));

            var tncRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    tosCB,
                    new Label { Text = "I agree to the", VerticalOptions = LayoutOptions.Center },
                    tosLabel,
                    new Label { Text = "and", VerticalOptions = LayoutOptions.Center },
                    privacyLabel
                }
            };

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 16,
                    Children =
                    {
                        backButton,
                        new Label { Text = "Payment Method", FontAttributes = FontAttributes.Bold },
                        gatewayOption,
                        pocketOption,
                        notEnoughLabel,
                        topupButton,
                        new Label { Text = "Voucher", FontAttributes = FontAttributes.Bold },
                        voucherButton,
                        voucherRow,
                        new Label { Text = "Summary", FontAttributes = FontAttributes.Bold },
                        CreateAmountRow("Sub Total", nameof(PaymentDetailsPageModel.SubTotal)),
                        CreateAmountRow("Travel Package", nameof(PaymentDetailsPageModel.TravelPackageTotal)),
                        CreateAmountRow("Delivery", nameof(PaymentDetailsPageModel.DeliveryTotal)),
                        longTermDiscountRow,
                        CreateAmountRow("Deposit", nameof(PaymentDetailsPageModel.DepositTotal)),
                        rushHourRow,
                        CreateAmountRow("Voucher Discount", nameof(PaymentDetailsPageModel.VoucherDiscountTotal)),
                        bookingReminderLabel,
                        tncRow,
                        bookingTncLabel,
                        CreateAmountRow("Grand Total", nameof(PaymentDetailsPageModel.GrandTotal)),
                        payButton
                    }
                }
            };
        }

        private static TapGestureRecognizer CreateTap(string commandPath, string commandParameter = null)
        {
            // The parameter, when given, tells a shared command which option was tapped.
            var tap = new TapGestureRecognizer { CommandParameter = commandParameter };
            // The path resolves against the BindingContext the recognizer inherits from its view.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static Grid CreateAmountRow(string caption, string amountPath)
        {
            var amount = new Label { HorizontalTextAlignment = TextAlignment.End };
            // N2 shows 1234.5 as "1,234.50" under an en-US culture.
            amount.SetBinding(Label.TextProperty, amountPath, stringFormat: "{0:N2}");
            // The star column fills the width so the auto-sized amount sits at the right edge.
            var row = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            row.Children.Add(new Label { Text = caption }, 0, 0);
            row.Children.Add(amount, 1, 0);
            return row;
        }
    }
}
