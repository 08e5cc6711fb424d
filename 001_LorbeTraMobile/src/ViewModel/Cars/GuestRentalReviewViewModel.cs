/*
 * Bindable summary of a guest for one car rental request: identity details, rental and review
 * counts, a rating and the list of individual reviews. Setters drop unchanged values and otherwise
 * raise PropertyChanged. The review list must be replaced as a whole to notify, because a plain
 * List raises no events when it is edited in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class GuestRentalReviewViewModel : INotifyPropertyChanged
    {
        int carRentalRequestId;
        public int CarRentalRequestId
        {
            get { return carRentalRequestId; }
            set { if (carRentalRequestId == value) { return; } carRentalRequestId = value; OnPropertyChanged(); }
        }

        string guestInitialName;
        public string GuestInitialName
        {
            get { return guestInitialName; }
            set { if (String.Equals(guestInitialName, value, StringComparison.Ordinal)) { return; } guestInitialName = value; OnPropertyChanged(); }
        }

        string guestImageUrl;
        public string GuestImageUrl
        {
            get { return guestImageUrl; }
            set { if (String.Equals(guestImageUrl, value, StringComparison.Ordinal)) { return; } guestImageUrl = value; OnPropertyChanged(); }
        }

        string icPassport;
        public string IcPassport
        {
            get { return icPassport; }
            set { if (String.Equals(icPassport, value, StringComparison.Ordinal)) { return; } icPassport = value; OnPropertyChanged(); }
        }

        int totalRent;
        public int TotalRent
        {
            get { return totalRent; }
            set { if (totalRent == value) { return; } totalRent = value; OnPropertyChanged(); }
        }

        double rating;
        public double Rating
        {
            get { return rating; }
            // Exact double comparison. A recomputed rating that differs only in its last bit still
            // raises a change, and NaN never equals itself, so assigning it always raises.
            set { if (rating == value) { return; } rating = value; OnPropertyChanged(); }
        }

        int reviewCount;
        public int ReviewCount
        {
            get { return reviewCount; }
            set { if (reviewCount == value) { return; } reviewCount = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts empty rather than null, so bindings see an empty list until another is assigned.
        /// </summary>
        List<ReviewViewModel> reviews = new List<ReviewViewModel>();
        public List<ReviewViewModel> Reviews
        {
            get { return reviews; }
            // Compared by reference. A new list with the same reviews notifies, while Add or
            // Remove on the current list notifies nothing.
            set { if (Equals(Reviews, value)) { return; } reviews = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
