/*
 * Bindable model of one state entry: an id, a name, a car count and a background image key derived
 * from the name. Each setter returns early on an unchanged value and otherwise raises
 * PropertyChanged. Setting the name also announces ImageUrl, so views bound to the image refresh
 * even though ImageUrl has no field of its own.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class StateViewModel : INotifyPropertyChanged
    {
        int id;
        public int Id
        {
            get { return id; }
            set { if (id == value) { return; } id = value; OnPropertyChanged(); }
        }

        string name;
        public string Name
        {
            get { return name; }
            // The ordinal comparison counts a case-only change as a change. ImageUrl is announced
            // before Name. Because the lookup lowercases, a case-only change yields the same image
            // key.
            set { if (String.Equals(name, value, StringComparison.Ordinal)) { return; } name = value; OnPropertyChanged($"{nameof(ImageUrl)}"); OnPropertyChanged(); }
        }

        public string ImageUrl
        {
            // Recomputed on every read, so there is no cached key to keep in sync with Name.
            get { return GetStateBackgroundImage(Name); }
        }

        /// <summary>
        /// Lowercases the name and maps it to an image resource key. For example, "JOHOR" becomes
        /// "johor" and returns "bg_johor". A null name reaches the default through the
        /// null-conditional, and an unlisted name such as "Johor Bahru" also falls back to
        /// "bg_kuala_lumpur".
        /// </summary>
        private string GetStateBackgroundImage(string state)
        {
            switch (state?.ToLower())
            {
                case "johor":
                    return "bg_johor";
                case "kedah":
                    return "bg_kedah";
                case "kelantan":
                    return "bg_kelantan";
                case "negeri sembilan":
                    return "bg_n9";
                case "pahang":
                    return "bg_pahang";
                case "penang":
                    return "bg_penang";
                case "kuala lumpur":
                    return "bg_kuala_lumpur";
                case "sabah":
                    return "bg_sabah";
                case "sarawak":
                    return "bg_sarawak";
                case "perak":
                    return "bg_perak";
                case "melaka":
                // Both spellings share one key.
                case "malacca":
                    return "bg_melaka";
                case "perlis":
                    return "bg_perlis";
                case "terengganu":
                    return "bg_terengganu";
                case "putrajaya":
                    return "bg_putrajaya";
                case "cyberjaya":
                    return "bg_cyberjaya";
                case "selangor":
                    return "bg_selangor";
                case "labuan":
                    return "bg_labuan";
                default:
                    return "bg_kuala_lumpur";
            }
        }

        int availableCarCount;
        public int AvailableCarCount
        {
            get { return availableCarCount; }
            set { if (availableCarCount == value) { return; } availableCarCount = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
