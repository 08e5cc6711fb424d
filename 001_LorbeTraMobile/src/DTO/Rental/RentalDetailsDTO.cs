/*
 * Rental figures that notify observers such as data bindings when they change: mileage travelled,
 * the fee breakdown, owner earning and whether a review was made. Each property stores its value
 * in a private field and raises PropertyChanged through OnPropertyChanged, which gets the property
 * name from CallerMemberName. A setter returns early when the new value equals the stored one.
 * Assigning the same value twice therefore raises no second event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LorbeTra.Mobile.DTO.Voucher;
using LorbeTra.Mobile.DTO.PickupReturn;
using LorbeTra.Mobile.DTO.User;
using LorbeTra.Mobile.DTO.CarModule;

namespace LorbeTra.Mobile.DTO.Rental
{
    public class RentalDetailsDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the calling property's name. The null-conditional invoke
        /// makes it a no-op when nobody has subscribed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private double mileageTravelled;
        public double MileageTravelled
        {
            get => mileageTravelled;
            set
            {
                // MileageTravelled is a double compared with ==, so only an exact match skips the
                // event. NaN never equals itself, so assigning NaN raises the event every time.
                if (mileageTravelled == value)
                    return;

                mileageTravelled = value;
                OnPropertyChanged();
            }
        }

        private decimal grandTotal;
        public decimal GrandTotal
        {
            get => grandTotal;
            set
            {
                // decimal.Equals compares by value, so 1.0m and 1.00m count as equal and raise no
                // event even though their scale differs.
                if (decimal.Equals(grandTotal, value))
                    return;

                grandTotal = value;
                OnPropertyChanged();
            }
        }

        private decimal ownerEarning;
        public decimal OwnerEarning
        {
            get => ownerEarning;
            set
            {
                if (decimal.Equals(ownerEarning, value))
                    return;

                ownerEarning = value;
                OnPropertyChanged();
            }
        }

        private decimal entryFee;
        public decimal EntryFee
        {
            get => entryFee;
            set
            {
                if (decimal.Equals(entryFee, value))
                    return;

                entryFee = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The only nullable amount in this class, so a missing platform fee can be told apart from
        /// a fee of zero.
        /// </summary>
        private decimal? platformFees;
        public decimal? PlatformFees
        {
            get => platformFees;
            set
            {
                // Nullable.Equals treats two nulls as equal and null against a value as different.
                // Changing the fee from 5m to null raises the event once, and a second null
                // assignment raises nothing.
                if (Nullable.Equals(platformFees, value))
                    return;

                platformFees = value;
                OnPropertyChanged();
            }
        }


        private decimal travelFee;
        public decimal TravelFee
        {
            get => travelFee;
            set
            {
                if (decimal.Equals(travelFee, value))
                    return;

                travelFee = value;
                OnPropertyChanged();
            }
        }

        private decimal deliveryFee;
        public decimal DeliveryFee
        {
            get => deliveryFee;
            set
            {
                if (decimal.Equals(deliveryFee, value))
                    return;

                deliveryFee = value;
                OnPropertyChanged();
            }
        }

        private decimal timeExtensionFee;
        public decimal TimeExtensionFee
        {
            get => timeExtensionFee;
            set
            {
                if (decimal.Equals(timeExtensionFee, value))
                    return;

                timeExtensionFee = value;
                OnPropertyChanged();
            }
        }

        private decimal sCDW;
        public decimal SCDW
        {
            get => sCDW;
            set
            {
                if (decimal.Equals(sCDW, value))
                    return;

                sCDW = value;
                OnPropertyChanged();
            }
        }

        private decimal lateReturnPenalty;
        public decimal LateReturnPenalty
        {
            get => lateReturnPenalty;
            set
            {
                if (decimal.Equals(lateReturnPenalty, value))
                    return;

                lateReturnPenalty = value;
                OnPropertyChanged();
            }
        }

        private decimal excessTravelMileage;
        public decimal ExcessTravelMileage
        {
            get => excessTravelMileage;
            set
            {
                if (decimal.Equals(excessTravelMileage, value))
                    return;

                excessTravelMileage = value;
                OnPropertyChanged();
            }
        }

        private bool isReviewMade;
        public bool IsReviewMade
        {
            get => isReviewMade;
            set
            {
                // Same early-return pattern for a bool: listeners are notified only when the value
                // actually flips between true and false.
                if (isReviewMade == value)
                    return;

                isReviewMade = value;
                OnPropertyChanged();
            }
        }
    }
}
