/*
 * Builds the item template for a voucher list: each item is a card with an image, title, short
 * description, code, expiry date and a redeem button, all bound to a VoucherViewModel. Tapping
 * anywhere on the card calls the GoVoucherDetailsPageCommand found on the binding context of
 * RedeemVoucherLV and passes the tapped item. The redeem button instead calls the item's own
 * RedeemVoucherCommand.
 */
using FFImageLoading.Forms;
using LorbeTra.Mobile.ViewModel.Voucher;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using static Xamarin.CommunityToolkit.Markup.GridRowsColumns;

namespace LorbeTra.Mobile.Page.Voucher
{
	public partial class AllPromotionsPage
	{
		/// <summary>
		/// The factory lambda runs once for each item the list creates, so every item gets its own
		/// view tree. The tap binding names RedeemVoucherLV as its source because the item's
		/// binding context is the VoucherViewModel, not the page's. The "." path passes that item
		/// as the parameter.
		/// </summary>
		DataTemplate CreatePromotionItemTemplate() => new DataTemplate(() => new Grid
		{
			Padding = 2,
			BackgroundColor = (Color)App.Current.Resources["PrimaryBackgroundColor"],
			RowDefinitions = Rows.Define(Auto),

			GestureRecognizers =
			{
				new TapGestureRecognizer()
					.Bind(TapGestureRecognizer.CommandProperty, "BindingContext.GoVoucherDetailsPageCommand", source: RedeemVoucherLV)
					.Bind(TapGestureRecognizer.CommandParameterProperty, "."),
			},

			Children =
			{
				new PancakeView
				{
					// The card holds a grid with a fixed 100-unit column for the image, a star
					// column for text, and four auto-sized rows.
					VerticalOptions = LayoutOptions.StartAndExpand,
					BackgroundColor = (Color)App.Current.Resources["PrimaryBackgroundColor"],
					CornerRadius = 10,
					Padding = 10,
					Style = (Style)App.Current.Resources["ShadowCake"],

					Content = new Grid
					{
						ColumnDefinitions = Columns.Define(100, Star),
						ColumnSpacing = 10,
						RowDefinitions = Rows.Define(Auto, Auto, Auto, Auto),

						Children =
						{
							new PancakeView
							{
								// This 100 by 100 box matches the 100-unit column and spans all
								// four rows. AspectFill crops the image to fill it.
								CornerRadius = 5,
								HeightRequest = 100,
								WidthRequest = 100,
								VerticalOptions = LayoutOptions.CenterAndExpand,
								HorizontalOptions = LayoutOptions.Start,

								Content = new CachedImage
								{
									HorizontalOptions = LayoutOptions.FillAndExpand,
									Aspect = Aspect.AspectFill,
									VerticalOptions = LayoutOptions.FillAndExpand,
								}.Bind(CachedImage.SourceProperty, nameof(VoucherViewModel.ImageUrl))
							}.RowSpan(4),

							new Label
							{
								Style = (Style)GetResource("PrimaryText"),
							}.Bind(Label.TextProperty, nameof(VoucherViewModel.Title))
							 .Column(1),

							new Label
							{
								Style = (Style)GetResource("SecondaryText"),
							}.Bind(Label.TextProperty, nameof(VoucherViewModel.ShortDesc))
							 .Column(1).Row(1),

							new Label
							{
								Style = (Style)GetResource("PrimaryText"),
								FontSize = 9,
								TextColor = (Color)App.Current.Resources["PrimaryButtonColor"]
							}.Bind(Label.TextProperty, nameof(VoucherViewModel.Code))
							 .Column(1).Row(2),

							new StackLayout
							{
								Orientation = StackOrientation.Horizontal,
								HorizontalOptions = LayoutOptions.Fill,

								Children =
								{
									new Label
									{
										// The date shows as "exp", then the day, the abbreviated
										// month and the four-digit year. EndAndExpand on the
										// button pushes it to the right end of this row.
										Style = (Style)GetResource("SecondaryText"),
										TextColor = (Color)App.Current.Resources["SecondaryEntryBorderColor"]
									}.Bind(Label.TextProperty, nameof(VoucherViewModel.ExpiredDate), stringFormat: "exp {0:dd MMM yyyy}"),

									new Button
									{
										Style = (Style)App.Current.Resources["ColorButton"],
										FontSize = 9,
										Text = (string)new TranslateExtension { Text = "Redeem" }.ProvideValue(null),
										VerticalOptions = LayoutOptions.Center,
										HorizontalOptions = LayoutOptions.EndAndExpand,
										WidthRequest = 80,
										HeightRequest = 30,
										Padding = 0,
									}.Bind(Button.CommandProperty, nameof(VoucherViewModel.RedeemVoucherCommand))
								}
							}.Column(1).Row(3)
						}
					}
				}
			}
		});
	}
}
