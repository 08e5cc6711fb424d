/*
 * Builds the home page's two collections, a fixed menu of four entries and a list of fetched
 * trips, and defines the layout used for each trip item. Each time the page appears, OnAppearing
 * fills only the collections that are still empty, so data already on the page is kept.
 * PopulateTrips asks TripService for trips and marks where each run of same-owner trips begins and
 * ends through the ShowTitle and ShowBorder flags. PopulateOptions picks light or dark icons from
 * the current app theme. Each item built from the trip template binds its controls by property
 * name to that item's data.
 */
using FreshMvvm;
using System;
using System.Collections.Generic;
using LorbeTra.Mobile.ViewModel.Cars;
using LorbeTra.Mobile.ViewModel.Trips;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private bool isLoading;
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // IsBusy stops a second appearance from starting while an earlier one is still inside
            // this method.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // The theme is read only when the menu is built, and the menu is rebuilt only while it
            // is empty.
            if (IndexProfiles.Count == 0)
            {
                PopulateOptions();
            }

            if (TripProfileCollection.Count == 0)
            {
                PopulateTrips();
            }

            // PopulateTrips is async void and is not awaited, so IsBusy is reset as soon as the
            // trip request starts, not when it ends.
            IsBusy = false;
        }

        public async void PopulateTrips()
        {
            var tripServices = new TripService();
            // Asks for 10 trips.
            var tripResponse = await tripServices.GetAllTripsAndShuffle(10, false);

            // On a null response or an empty list, TripProfileCollection keeps whatever it held
            // before.
            if (tripResponse != null && tripResponse.Data.Count > 0)
            {
                // Every trip starts with its title shown; the loop below clears it where needed.
                // The first trip is never cleared, so it always keeps its title.
                tripResponse.Data.ForEach(c => { c.ShowTitle = true; });
                TripProfileCollection = tripResponse.Data;

                // handle the show and hide title
                for (int i = 0; i < tripResponse.Data.Count - 1; i++)
                {
                    var previous = tripResponse.Data[i];
                    var next = tripResponse.Data[i + 1];

                    // The static string.Equals treats two null owner ids as equal, so neighbouring
                    // trips without an owner are grouped together.
                    if (string.Equals(previous.CarOwnerId, next.CarOwnerId))
                    {
                        tripResponse.Data[i + 1].ShowTitle = false;
                    }
                    else
                    {
                        // A trip whose title is hidden here ended a run of two or more same-owner
                        // trips, so it gets a border. A trip that starts its own title at an owner
                        // change gets none.
                        if (!previous.ShowTitle)
                        {
                            tripResponse.Data[i].ShowBorder = true;
                        }
                        else
                        {
                            tripResponse.Data[i].ShowBorder = false;
                        }
                    }
                }
            }
        }

        public async void PopulateOptions()
        {
            var options = new List<IndexProfile>
            {
                new IndexProfile
                 {
                    // Any theme other than Light, including Unspecified, selects the dark icon.
                    ImageSource = App.Current.RequestedTheme == OSAppTheme.Light ? "cars_icon.svg" : "cars_icon_dark.svg",
                    Title = LanguageExtension.Localize("CarTripLabel"),
                    Margin = new Thickness(0, 15, 0, 0)
                },
                new IndexProfile
                 {
                    ImageSource = App.Current.RequestedTheme == OSAppTheme.Light ? "transactions_icon.svg" : "transactions_icon_dark.svg",
                    Title = LanguageExtension.Localize("TransactionLabel"),
                    Margin = new Thickness(0, 15, 0, 0)
                },
                new IndexProfile
                 {
                    ImageSource = App.Current.RequestedTheme == OSAppTheme.Light ? "voucher_icon.svg" : "voucher_icon_dark.svg",
                    Title = LanguageExtension.Localize("VoucherLabel"),
                    Margin = new Thickness(0, 15, 0, 0)
                },
                new IndexProfile
                 {
                    ImageSource = App.Current.RequestedTheme == OSAppTheme.Light ? "subscription_icon.svg" : "subscription_icon_dark.svg",
                    Title = LanguageExtension.Localize("SubscriptionLabel"),
                    Margin = new Thickness(0, 15, 0, 0)
                },
            };

            IndexProfiles  = options;
        }

        // Item layout for a trip in the trip list, bound to TripViewModel
        private static DataTemplate CreateTripItemTemplate()
        {
            // The factory runs once per displayed item, so every item gets its own controls. The
            // binding paths resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                var customerPhoto = new Image();
                customerPhoto.SetBinding(Image.SourceProperty, "CustomerPhotoUrl");

                var customerName = new Label();
                customerName.SetBinding(Label.TextProperty, "CustomerName");

                var tripStatus = new Label();
                tripStatus.SetBinding(Label.TextProperty, "TripStatus");
                tripStatus.SetBinding(Label.TextColorProperty, "TripStatusTextColor");

                var tripStatusFrame = new Frame { Content = tripStatus };
                // The status badge takes its background from TripStatusColor, while the label
                // inside it takes its text colour from TripStatusTextColor.
                tripStatusFrame.SetBinding(VisualElement.BackgroundColorProperty, "TripStatusColor");

                var carImage = new Image();
                carImage.SetBinding(Image.SourceProperty, "CarImageUrl");

                var carDisplayName = new Label();
                carDisplayName.SetBinding(Label.TextProperty, "CarDisplayName");

                var plateNumber = new Label();
                plateNumber.SetBinding(Label.TextProperty, "PlateNumber");

                var startTime = new Label();
                startTime.SetBinding(Label.TextProperty, "StartTime");

                var endTime = new Label();
                endTime.SetBinding(Label.TextProperty, "EndTime");

                var pickupMethod = new Label();
                pickupMethod.SetBinding(Label.TextProperty, "DisplayPickupMethod", BindingMode.OneWay);

                var returnMethod = new Label();
                returnMethod.SetBinding(Label.TextProperty, "DisplayReturnMethod", BindingMode.OneWay);

                // A horizontal header holds the photo, the name and the status badge, and the car
                // and schedule details are stacked under it.
                return new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { customerPhoto, customerName, tripStatusFrame }
                        },
                        carImage,
                        carDisplayName,
                        plateNumber,
                        startTime,
                        endTime,
                        pickupMethod,
                        returnMethod
                    }
                };
            });
        }
    }
    }
