/*
 * Shows a guest's profile and the reviews left for that guest, for the car rental request whose id
 * arrives as Init data. Init creates an empty Reviews view model, stores the id and fires the load
 * command. The load fetches the guest review from ICarService, copies its header fields into
 * Reviews, maps each review into a ReviewViewModel and picks the three newest for
 * FirstThreeReviews. The load reads Reviews without a null check, so it must only run after Init
 * has set it. The image command pushes a popup page for a photo URL, and the view-all command
 * hands the full review list to MoreReviewPageModel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FreshMvvm;
using LorbeTra.Mobile.Abstractions;
using LorbeTra.Mobile.Page.PopupPages;
using LorbeTra.Mobile.Utilities;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace LorbeTra.Mobile.PageModel.Trips
{
    public class ListGuestProfilePageModel : BasePageModel
    {
        #region Variables
        private readonly ICarService _carService;
        /// <summary>
        /// Id of the rental request being shown. It is set only from Init and is read by the load
        /// as the service argument.
        /// </summary>
        private int _carRentalRequestId;
        private GuestRentalReviewViewModel _reviews;
        private ICommand _popCustomerImageCommand;
        private ICommand _viewAllReviewsCommand;
        private ICommand _loadUserReviewListCommand;
        private System.Collections.ObjectModel.ObservableCollection<GuestRentalReviewViewModel> _allReviews = new System.Collections.ObjectModel.ObservableCollection<GuestRentalReviewViewModel>();
        /// <summary>
        /// Starts as an empty collection so bindings have something to show before the load
        /// replaces it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ReviewViewModel> _firstThreeReviews = new System.Collections.ObjectModel.ObservableCollection<ReviewViewModel>();

        #endregion

        #region Properties

        private int CarRentalRequestId
        {
            get => _carRentalRequestId;
            set
            {
                if (_carRentalRequestId == value)
                {
                    return;
                }

                _carRentalRequestId = value;
                RaisePropertyChanged(nameof(CarRentalRequestId));
            }
        }

        public GuestRentalReviewViewModel Reviews
        {
            get => _reviews;
            set
            {
                if (Equals(_reviews, value))
                {
                    return;
                }

                _reviews = value;
                RaisePropertyChanged(nameof(Reviews));
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<GuestRentalReviewViewModel> AllReviews
        {
            get => _allReviews;
            set
            {
                if (Equals(AllReviews, value))
                {
                    return;
                }

                _allReviews = value;
                RaisePropertyChanged(nameof(AllReviews));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ReviewViewModel> FirstThreeReviews
        {
            get => _firstThreeReviews;
            set
            {
                if (Equals(FirstThreeReviews, value))
                {
                    return;
                }

                _firstThreeReviews = value;
                RaisePropertyChanged(nameof(FirstThreeReviews));
            }
        }

        public ICommand PopCustomerImageCommand
        {
            get => _popCustomerImageCommand;
            set
            {
                if (Equals(_popCustomerImageCommand, value))
                {
                    return;
                }

                _popCustomerImageCommand = value;
                RaisePropertyChanged(nameof(PopCustomerImageCommand));
            }
        }

        public ICommand ViewAllReviewsCommand
        {
            get => _viewAllReviewsCommand;
            set
            {
                if (Equals(_viewAllReviewsCommand, value))
                {
                    return;
                }

                _viewAllReviewsCommand = value;
                RaisePropertyChanged(nameof(ViewAllReviewsCommand));
            }
        }

        #endregion

        #region Commands

        private ICommand LoadUserReviewListCommand
        {
            get => _loadUserReviewListCommand;
            set
            {
                if (Equals(_loadUserReviewListCommand, value))
                {
                    return;
                }

                _loadUserReviewListCommand = value;
                RaisePropertyChanged(nameof(LoadUserReviewListCommand));
            }
        }
        #endregion

        public ListGuestProfilePageModel(ICarService carService)
        {
            _carService = carService;

            // This is a parameterless Command, so the argument Init passes to Execute is ignored
            // and the load reads CarRentalRequestId instead.
            LoadUserReviewListCommand = new Command(async () => await LoadUserReviewListAsync());

            // The bound parameter is converted with ToString, so the binding must supply a
            // non-null photo URL; a null parameter would throw inside the command.
            PopCustomerImageCommand = new Xamarin.Forms.Command<object>(async (CustomerPhotoUrl) => await PopCustomerImageAsync(CustomerPhotoUrl.ToString()));

            ViewAllReviewsCommand = new Command(async () => await ViewAllReviewsAsync());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // A load happens only for an int id greater than zero. For any other initData, Reviews
            // stays null.
            if (initData is int rentalId)
            {
                if (rentalId > 0)
                {
                    Reviews = new GuestRentalReviewViewModel();
                    CarRentalRequestId = rentalId;

                    // Execute starts the async lambda without waiting for it, so Init returns
                    // before the service call finishes and the page fills in when the load
                    // completes.
                    LoadUserReviewListCommand.Execute(CarRentalRequestId);
                }
            }
        }

        private async Task LoadUserReviewListAsync()
        {
            AllReviews.Clear();

            var guestReview = await _carService.GetGuestProfileReview(CarRentalRequestId);
            var reviews = new System.Collections.Generic.List<GuestRentalReviewViewModel>();
            if (guestReview != null)
            {
                // Header fields are copied onto the existing Reviews instance rather than
                // assigning a new object, so the Reviews property itself raises no change here.
                Reviews.CarRentalRequestId = guestReview.CarRentalRequestId;
                Reviews.GuestInitialName = guestReview.GuestInitialName;
                Reviews.GuestImageUrl = guestReview.GuestImageUrl;
                Reviews.IcPassport = guestReview.IcPassport;
                Reviews.TotalRent = guestReview.TotalRent;
                Reviews.Rating = guestReview.Rating;

                // Each entry is appended to Reviews.Reviews. The collection is not cleared first,
                // so a second load into the same Reviews would add to what the first load put
                // there.
                foreach (var guest in guestReview.Reviews)
                {
                    // An empty or null ProfileImageUrl falls back to the local ic_round_profile
                    // image, so every review has an image to display.
                    var review = new ReviewViewModel
                    {
                        Review = guest.Review,
                        ReviewedBy = guest.Username,
                        Rate = guest.Rating,
                        ReviewedAt = guest.CreatedAt,
                        DisplayImage = string.IsNullOrEmpty(guest.ProfileImageUrl)
                            ? "ic_round_profile"
                            : guest.ProfileImageUrl
                    };

                    Reviews.Reviews.Add(review);
                }
            }

            // With no reviews, ReviewCount and FirstThreeReviews are left as they were. Example: 5
            // reviews give ReviewCount 5 and the three with the latest ReviewedAt, newest first; 2
            // reviews give both of them.
            if (Reviews.Reviews.Count > 0)
            {
                Reviews.ReviewCount = Reviews.Reviews.Count;

                // take top 3 to show in list page
                FirstThreeReviews = new System.Collections.ObjectModel.ObservableCollection<ReviewViewModel>(Reviews.Reviews.OrderByDescending(x => x.ReviewedAt).Take(3).ToList());
            }

            AllReviews = new System.Collections.ObjectModel.ObservableCollection<GuestRentalReviewViewModel>(reviews);
        }

        private async Task PopCustomerImageAsync(string photoUrl)
        {
            // Pushes the popup as an ordinary page on the current page's navigation stack.
            await CurrentPage.Navigation.PushAsync(new ImagePopupPage(photoUrl));
        }

        private async Task ViewAllReviewsAsync()
        {
            // IsPressEnabled blocks a second tap while the push is in progress, so the review list
            // page is not opened twice.
            if (!IsPressEnabled)
                return;
            IsPressEnabled = false;

            // The same collection object held by Reviews is passed as init data to the next page
            // model.
            await CoreMethods.PushPageModel<Cars.MoreReviewPageModel>(Reviews.Reviews);
            
            IsPressEnabled = true;
        }
    }
}
