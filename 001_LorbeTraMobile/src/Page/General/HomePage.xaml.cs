using System;
using LorbeTra.Mobile.Helper;
using LorbeTra.Mobile.Model.Preferences;
using LorbeTra.Mobile.PageModel.General;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
            ApplyBindings();
            Title = "Dashboard";
        }

        private void ApplyBindings()
        {
            var switchTap = new TapGestureRecognizer();
            switchTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(HomePageModel.SwitchRenterOwnerCommand));
            SwitchCircle.GestureRecognizers.Add(switchTap);

            RenterLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(HomePageModel.IsRenter));

            // The owner grid has no direct binding; this trigger hides it while IsRenter is true,
            // so exactly one of the two layouts shows at a time.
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
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The page model is resolved on every appearance and assigned before the awaits below,
            // so the bindings set up in the constructor only take effect from here.
            this.BindingContext = FreshMvvm.FreshIOC.Container.Resolve<HomePageModel>();
            NavigationPage.SetBackButtonTitle(this, AppResources.Dashboard);
            await viewModel.RefreshSelfieStatus();

            CheckIsRenter();

            await viewModel.CheckLocationAndLisencePermission();
        }

        private void ResetRenterSV()
        {
            // ScrollPosition may be unset and the scroll view may not exist yet; either case
            // leaves the scroll where it is.
            if (RenterScroll != null && Constant.ScrollPosition != null)
                RenterScroll.ScrollToAsync(0, (double)Constant.ScrollPosition, false);
        }

        private void CheckIsRenter()
        {
            // Only renter mode restores the saved scroll position; owner mode keeps its own scroll
            // state.
            if (viewModel.IsRenter)
            {
                ResetRenterSV();
            }
        }

        /// <summary>
        /// async void lets callers outside the page trigger a refresh without awaiting it, so any
        /// exception it throws is not returned to them.
        /// </summary>
        public async void RefreshStatus()
        {
            await viewModel.RefreshSelfieStatus();
        }
    }
}
