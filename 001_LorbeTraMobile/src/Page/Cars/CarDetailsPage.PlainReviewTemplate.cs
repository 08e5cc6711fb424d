/*
 * Builds a data template for one review entry on the car details page: an image, a rating control
 * and three labels, each bound by property name to a review's fields and stacked vertically.
 */
using System.Net.Http;
using Syncfusion.SfRating.XForms;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LorbeTra.Mobile.Page.Cars
{
	public partial class CarDetailsPage : ContentPage
	{
		private static DataTemplate CreateReviewItemTemplate()
		{
			// The factory runs per item, so each entry gets fresh controls whose bindings resolve
			// against that item's binding context.
			return new DataTemplate(() =>
			{
				var reviewerImage = new Image();
				reviewerImage.SetBinding(Image.SourceProperty, nameof(ReviewViewModel.DisplayImage));

				var rating = new SfRating();
				rating.SetBinding(SfRating.ValueProperty, nameof(ReviewViewModel.Rate));

				var reviewedByLabel = new Label();
				reviewedByLabel.SetBinding(Label.TextProperty, nameof(ReviewViewModel.ReviewedBy));

				var reviewedAtLabel = new Label();
				reviewedAtLabel.SetBinding(Label.TextProperty, nameof(ReviewViewModel.ReviewedAt));

				var reviewLabel = new Label();
				reviewLabel.SetBinding(Label.TextProperty, nameof(ReviewViewModel.Review));

				return new StackLayout
				{
					Children =
					{
						reviewerImage,
						rating,
						reviewedByLabel,
						reviewedAtLabel,
						reviewLabel
					}
				};
			});
		}
	}
}
