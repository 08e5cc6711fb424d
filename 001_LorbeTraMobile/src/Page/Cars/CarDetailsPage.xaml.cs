/*
 * Code-behind for a car details page that finishes the XAML layout in code. The constructor loads
 * the XAML and then binds the image carousel and its indicator. It then builds a car information
 * section and inserts it into the layout just above the description label. Every binding is a path
 * string resolved against the page's BindingContext, so values and commands appear once the page
 * model is attached. OnAppearing keeps a typed reference to that page model.
 */
namespace LorbeTra.Mobile.Page.Cars
{
    using System;
    using LorbeTra.Mobile.PageModel.Cars;
    using LorbeTra.Mobile.ViewModel.Cars;
    using Xamarin.CommunityToolkit.Converters;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarDetailsPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Set on each OnAppearing to the BindingContext cast to CarDetailsPageModel; it is null
        /// before the first appearance or when the context is another type.
        /// </summary>
        private CarDetailsPageModel _pageModel;

        /// <summary>
        /// Exposes the XAML-named DescLabel element through a public field; it is assigned in the
        /// constructor.
        /// </summary>
        public Label _descLabel;

        #endregion

        #region Constructors

        /// <summary>
        /// initializing a new instance of the <see cref="CarDetailsPage"/> class
        /// </summary>
        public CarDetailsPage()
        {
            // Must run first: DescLabel, AdsCV and indicatorView are null until the XAML is
            // loaded.
            this.InitializeComponent();
            this._descLabel = this.DescLabel;
            // Bindings set here take effect whenever a BindingContext is assigned, whether before
            // or after this call.
            this.ApplyBindings();
        }

        #endregion

        #region Methods

        /// <summary>
        /// triggers when entering car details page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing(); // required

            // The "as" cast yields null instead of throwing if the context is not a
            // CarDetailsPageModel.
            this._pageModel = this.BindingContext as CarDetailsPageModel;
        }

        /// <summary>
        /// binds the image carousel and the car information to the page model.
        /// </summary>
        private void ApplyBindings()
        {
            this.AdsCV.SetBinding(ItemsView.ItemsSourceProperty, "CarImagesUrlList");
            // The indicator's dot count comes from Car.ImageCount rather than from the carousel's
            // item count, so the two can differ if the values disagree.
            this.indicatorView.SetBinding(IndicatorView.CountProperty, "Car.ImageCount");

            // The info section is added only when DescLabel's direct parent is a StackLayout;
            // under any other container the section is silently skipped.
            if (this.DescLabel.Parent is StackLayout parent)
            {
                // Inserting at the label's own index pushes the label down one slot, so the info
                // view sits directly above it. For example, label at index 2 becomes 3 and the
                // view takes 2.
                parent.Children.Insert(parent.Children.IndexOf(this.DescLabel), this.CreateCarInfoView());
            }
        }

        /// <summary>
        /// builds the car information section.
        /// </summary>
        /// <returns>the car information view.</returns>
        private View CreateCarInfoView()
        {
            // One converter instance is shared by both "not" bindings below: the empty star and
            // the missing-pickup text.
            var invertedBoolConverter = new InvertedBoolConverter();

            var backButton = new ImageButton { BackgroundColor = Color.Transparent };
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");

            var nameLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 20 };
            nameLabel.SetBinding(Label.TextProperty, "Car.DisplayName");

            var ratingLabel = new Label();
            // The "0.0" format rounds to one decimal place, so a rating of 4.27 shows as "4.3".
            ratingLabel.SetBinding(Label.TextProperty, "Car.Rating", stringFormat: "{0:0.0}");

            var tripsLabel = new Label();
            tripsLabel.SetBinding(Label.TextProperty, "Car.TotalTrips", stringFormat: "{0} trips");

            var rushTap = new TapGestureRecognizer();
            rushTap.SetBinding(TapGestureRecognizer.CommandProperty, "RushCommand");
            var rushLabel = new Label { Text = "Rush hour" };
            // The tap command only fires while the label is visible, since it is hidden when
            // Car.IsRushHourBooking is false.
            rushLabel.SetBinding(VisualElement.IsVisibleProperty, "Car.IsRushHourBooking");
            rushLabel.GestureRecognizers.Add(rushTap);

            var dailyLabel = new Label { Text = "Daily" };
            dailyLabel.SetBinding(VisualElement.IsVisibleProperty, "Car.IsDaily");

            var locationLabel = new Label();
            locationLabel.SetBinding(Label.TextProperty, "Car.LocationAt");

            var distanceLabel = new Label();
            distanceLabel.SetBinding(Label.TextProperty, "Car.Distance", stringFormat: "{0:0.0} km");

            var bookmarkTap = new TapGestureRecognizer();
            bookmarkTap.SetBinding(TapGestureRecognizer.CommandProperty, "BookmarkCommand");
            var favoriteLabel = new Label { Text = "\u2605" };
            favoriteLabel.SetBinding(VisualElement.IsVisibleProperty, "Car.IsFavorite");
            var notFavoriteLabel = new Label { Text = "\u2606" };
            // The inverted binding on the same property makes exactly one of the two star labels
            // visible at a time.
            notFavoriteLabel.SetBinding(VisualElement.IsVisibleProperty, "Car.IsFavorite", converter: invertedBoolConverter);
            // With no rows or columns defined, both labels share a single grid cell and overlap,
            // and the tap anywhere on the grid toggles the bookmark.
            var bookmarkLayout = new Grid { Children = { favoriteLabel, notFavoriteLabel } };
            bookmarkLayout.GestureRecognizers.Add(bookmarkTap);

            var ownerImageTap = new TapGestureRecognizer();
            ownerImageTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopImageCommand");
            // The command receives the owner's image URL as its parameter, the same value shown by
            // the image.
            ownerImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Car.OwnerImageUrl");
            var ownerImage = new Image { HeightRequest = 48, WidthRequest = 48, Aspect = Aspect.AspectFill };
            ownerImage.SetBinding(Image.SourceProperty, "Car.OwnerImageUrl");
            ownerImage.GestureRecognizers.Add(ownerImageTap);

            var ownerNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            ownerNameLabel.SetBinding(Label.TextProperty, "Car.OwnerName");

            var acceptanceLabel = new Label();
            // The "0" format rounds to a whole number, so 87.6 shows as "88%".
            acceptanceLabel.SetBinding(Label.TextProperty, "Car.AccepteanceRate", stringFormat: "{0:0}%");

            var selectDateButton = new Button { Text = "Select dates" };
            selectDateButton.SetBinding(Button.CommandProperty, "SelectDateCommand");

            var pickupLabel = new Label();
            pickupLabel.SetBinding(VisualElement.IsVisibleProperty, "PickupDateSet");
            // Formats the pickup date as a two-digit day, abbreviated month name, four-digit year
            // and 24-hour time.
            pickupLabel.SetBinding(Label.TextProperty, "PickupDate", stringFormat: "{0:dd MMM yyyy HH:mm}");

            var noPickupLabel = new Label { Text = "Pickup date not set" };
            noPickupLabel.SetBinding(VisualElement.IsVisibleProperty, "PickupDateSet", converter: invertedBoolConverter);

            // Unlike pickup, drop-off shows only fixed text and has no counterpart for the unset
            // case.
            var dropOffLabel = new Label { Text = "Drop-off date set" };
            dropOffLabel.SetBinding(VisualElement.IsVisibleProperty, "DropOffDateSet");

            // Rows appear top to bottom in this order: back button, name with bookmark, stats,
            // location, owner, and then the date controls.
            return new StackLayout
            {
                Children =
                {
                    backButton,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { nameLabel, bookmarkLayout },
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { ratingLabel, tripsLabel, rushLabel, dailyLabel },
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { locationLabel, distanceLabel },
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { ownerImage, ownerNameLabel, acceptanceLabel },
                    },
                    selectDateButton,
                    pickupLabel,
                    noPickupLabel,
                    dropOffLabel,
                },
            };
        }

        #endregion
    }
}
