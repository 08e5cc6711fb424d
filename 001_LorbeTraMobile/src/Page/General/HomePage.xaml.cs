/*
 * Code-behind for a dashboard page that switches between renter and owner views. The constructor
 * loads the XAML, copies four named elements into public fields, and wires in code the bindings, a
 * tap command, a visibility trigger and the item templates by page model property name. These
 * bindings resolve against whatever BindingContext is set later. Each appearance takes the page
 * model, refreshes the profile picture, restores the renter scroll position in renter mode, and
 * then requests location permission.
 */
using System;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.Resources.Language;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        // The page model animates these when switching between renter and owner mode.
        public View _switchLogo, _switchCircle, _ownerLayout, _renterLayout;

        HomePageModel viewModel;

        public HomePage()
        {
            // Must run first, because the named elements stay null until the XAML is loaded and
            // the assignments and bindings below would fail.
            InitializeComponent();
            _switchLogo = SwitchLogo;
            _switchCircle = SwitchCircle;
            _ownerLayout = OwnerLayout;
            _renterLayout = RenterLayout;
            ApplyBindings();
            Title = "Dashboard";
        }

        private void ApplyBindings()
        {
            var switchTap = new TapGestureRecognizer();
            // The path resolves against the recognizer's inherited BindingContext once it is added
            // to SwitchCircle, so tapping the circle runs the model's switch command.
            switchTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(HomePageModel.SwitchRenterOwnerCommand));
            SwitchCircle.GestureRecognizers.Add(switchTap);

            RenterLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(HomePageModel.IsRenter));

            // The owner layout is hidden only while IsRenter is true and otherwise keeps its own
            // visibility, so it shows in the opposite state to RenterLayout.
            var ownerTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding(nameof(HomePageModel.IsRenter)),
                Value = true
            };
            ownerTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            OwnerLayout.Triggers.Add(ownerTrigger);

            AdsCV.SetBinding(CarouselView.FormsPlugin.Abstractions.CarouselViewControl.ItemsSourceProperty, nameof(HomePageModel.Ads));
            NearbyCarsSL.SetBinding(BindableLayout.ItemsSourceProperty, nameof(HomePageModel.NearbyCars));
            PromoCV.SetBinding(ItemsView.ItemsSourceProperty, nameof(HomePageModel.Promos));

            AdsCV.ItemTemplate = CreateAdsItemTemplate();
            OwnerAds.ItemTemplate = CreateOwnerAdTemplate();
            BindableLayout.SetItemTemplate(CategoriesSL, CreateCategoryCardTemplate());
            BindableLayout.SetItemTemplate(AirportsSL, new DataTemplate(new iq { parentValues = new object[] { this }, root = this }.LoadDataTemplate));
            BindableLayout.SetItemTemplate(OwnerCarsSL, new DataTemplate(LoadOwnerCarTemplate));
            BindableLayout.SetItemTemplate(OnGoingSL, LoadDataTemplate);
            BindableLayout.SetItemTemplate(UpComingSL, new DataTemplate(new iw { parentValues = new object[] { this }, root = this }.LoadDataTemplate));
            BindableLayout.SetItemTemplate(CompletedSL, CompletedTripTemplate);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The page model that the resolver bound to this page is taken on every appearance
            // and assigned before the awaits below.
            viewModel = (HomePageModel)BindingContext;
            NavigationPage.SetBackButtonTitle(this, AppResources.Dashboard);
            await viewModel.UpdateProfilePictureAsync();

            // Runs only after the picture update finishes, so the scroll reset waits for it.
            CheckIsRenter();

            await viewModel.GainLocationPermission();
        }

        private void ResetRenterSV()
        {
            // The guard skips the scroll when no position has been stored, and the cast unwraps
            // the stored value.
            if (RenterScroll != null && Constants.ScrollPosition != null)
                RenterScroll.ScrollToAsync(0, (double)Constants.ScrollPosition, false);
        }

        private void CheckIsRenter()
        {
            if (viewModel.IsRenter)
            {
                ResetRenterSV();
            }
        }

        /// <summary>
        /// Uses the model assigned in OnAppearing, so it must not be called before the page has
        /// first appeared.
        /// </summary>
        public async void RefreshStatus()
        {
            await viewModel.UpdateProfilePictureAsync();
        }
    }
}
