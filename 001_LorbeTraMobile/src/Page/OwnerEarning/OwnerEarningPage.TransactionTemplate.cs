/*
 * Builds the row template for an owner wallet transaction list and gives the page a typed view of
 * its binding context. Each time the template is used, it makes a new set of views. Each view is
 * bound by property name to an OwnerTransactionViewModel, so the row shows whatever that item
 * supplies: icon, type, status badge, date, time and amount. The row is a three-column grid with a
 * fixed-size icon, a stretching details stack and a right-aligned amount.
 */
using FreshMvvm;
using Newtonsoft.Json;
using LorbeTra.Mobile.PageModel.OwnerEarning;
using LorbeTra.Mobile.Services;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel;
using LorbeTra.Mobile.ViewModel.Payment;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.Page.OwnerEarning
{
    public partial class OwnerEarningPage
    {
#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required

        /// <summary>
        /// The cast throws InvalidCastException when read if the context is set to any other type.
        /// A null context simply yields null.
        /// </summary>
        public new OwnerEarningPageModel BindingContext => (OwnerEarningPageModel)base.BindingContext;

#pragma warning restore CS0109 // Member does not hide an inherited member; new keyword is not required

        private static DataTemplate CreateTransactionItemTemplate()
        {
            // This factory lambda runs once for each realized item, so rows never share view
            // instances. Every binding below resolves against that item's own BindingContext.
            return new DataTemplate(() =>
            {
                var transactionIcon = new Image
                {
                    WidthRequest = 32,
                    HeightRequest = 32,
                    VerticalOptions = LayoutOptions.Center
                };
                transactionIcon.SetBinding(Image.SourceProperty, nameof(OwnerTransactionViewModel.TransactionIcon));

                var transactionTypeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold
                };
                transactionTypeLabel.SetBinding(Label.TextProperty, nameof(OwnerTransactionViewModel.DisplayCarOwnerWalletTransactionType));

                var statusLabel = new Label
                {
                    FontSize = 12
                };

                // The label is wrapped in a Frame so the status appears as a rounded, shadowless
                // pill. The pill is only as wide as its text because of the Start alignment.
                var statusBadge = new Frame
                {
                    Padding = new Thickness(8, 2),
                    CornerRadius = 10,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    Content = statusLabel
                };
                statusBadge.SetBinding(VisualElement.BackgroundColorProperty, nameof(OwnerTransactionViewModel.StatusBackgroundColor));
                // When StatusShow is false, the whole badge is hidden rather than showing an empty
                // pill, and the details stack takes no space for it.
                statusBadge.SetBinding(VisualElement.IsVisibleProperty, nameof(OwnerTransactionViewModel.StatusShow));

                statusLabel.SetBinding(Label.TextProperty, nameof(OwnerTransactionViewModel.Status));
                statusLabel.SetBinding(Label.TextColorProperty, nameof(OwnerTransactionViewModel.StatusTextColor));

                var dateLabel = new Label
                {
                    FontSize = 12
                };
                // The date and time labels bind the same value with different formats. Here, dd
                // MMM yyyy gives a two-digit day, abbreviated month and four-digit year.
                dateLabel.SetBinding(Label.TextProperty, nameof(OwnerTransactionViewModel.TransactionDateTime), stringFormat: "{0:dd MMM yyyy}");

                var timeLabel = new Label
                {
                    FontSize = 12
                };
                // hh:mm tt uses a 12-hour clock with a culture-dependent AM/PM designator, so
                // 14:07 shows as 02:07 PM.
                timeLabel.SetBinding(Label.TextProperty, nameof(OwnerTransactionViewModel.TransactionDateTime), stringFormat: "{0:hh:mm tt}");

                var amountLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                amountLabel.SetBinding(Label.TextProperty, nameof(OwnerTransactionViewModel.DisplayAmount));
                amountLabel.SetBinding(Label.TextColorProperty, nameof(OwnerTransactionViewModel.AmountColor));

                var details = new StackLayout
                {
                    Spacing = 2,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        transactionTypeLabel,
                        statusBadge,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { dateLabel, timeLabel }
                        }
                    }
                };

                // The Auto columns size to the 32-unit icon and to the amount text. The Star
                // column takes all remaining width for the details.
                var grid = new Grid
                {
                    Padding = new Thickness(10),
                    ColumnSpacing = 10,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // Add(view, column, row) places all three views in the single row 0, at columns 0,
                // 1 and 2.
                grid.Children.Add(transactionIcon, 0, 0);
                grid.Children.Add(details, 1, 0);
                grid.Children.Add(amountLabel, 2, 0);

                return grid;
            });
        }
    }
}
