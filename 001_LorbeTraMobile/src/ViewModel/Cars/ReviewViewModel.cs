/*
 * Bindable single review with image, author, text, rating and timestamp, plus a read-only display
 * string derived from the timestamp.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LorbeTra.Mobile.Utilities;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class ReviewViewModel : INotifyPropertyChanged
    {
        string displayImage;
        public string DisplayImage
        {
            get { return displayImage; }
            set { if (String.Equals(displayImage, value, StringComparison.Ordinal)) { return; } displayImage = value; OnPropertyChanged(); }
        }

        string reviewedBy;
        public string ReviewedBy
        {
            get { return reviewedBy; }
            set { if (String.Equals(reviewedBy, value, StringComparison.Ordinal)) { return; } reviewedBy = value; OnPropertyChanged(); }
        }

        string review;
        public string Review
        {
            get { return review; }
            set { if (String.Equals(review, value, StringComparison.Ordinal)) { return; } review = value; OnPropertyChanged(); }
        }

        DateTime reviewedAt;
        public DateTime ReviewedAt
        {
            get => reviewedAt;
            set
            {
                // The static Equals boxes both DateTimes and compares their ticks, ignoring Kind.
                if (Equals(reviewedAt, value))
                    return;
                reviewedAt = value;
                // DisplayReviewedAt has no field, so it must be announced whenever ReviewedAt
                // changes, or bound labels keep showing the old text.
                OnPropertyChanged(nameof(DisplayReviewedAt));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed on every read from ReviewedAt through Utils.SetDurationText; nothing is
        /// cached.
        /// </summary>
        public string DisplayReviewedAt => Utils.SetDurationText(ReviewedAt);

        double rate;
        public double Rate
        {
            get { return rate; }
            // Exact double comparison: assigning NaN always raises, since NaN never equals itself.
            set { if (rate == value) { return; } rate = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
