using System.ComponentModel;
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    /// <summary>
    /// Most fields are nullable, so an address may come without an id, coordinates, post code or
    /// state. CityId and the two flags always hold a value, 0 and false by default.
    /// </summary>
    public class AddressViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// ID
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Ltitude
        /// </summary>
        public double? Latitude { get; set; }

        /// <summary>
        /// Longtitude
        /// </summary>
        public double? Longitude { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Address1
        /// </summary>
        public string Address1 { get; set; }

        /// <summary>
        /// Address2
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// Complete Address
        /// </summary>
        public string FullAddress { get; set; }

        /// <summary>
        /// City Name
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// CityId
        /// </summary>
        public int CityId { get; set; }

        /// <summary>
        /// PostCode
        /// </summary>
        public int? PostCode { get; set; }

        /// <summary>
        /// State Name
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// State Id
        /// </summary>
        public int? StateId { get; set; }

        /// <summary>
        /// Is this is default address or not
        /// </summary>
        public bool IsDefaultAddress { get; set; }

        /// <summary>
        /// Is Owner
        /// </summary>
        public bool IsOwner { get; set; }

        /// <summary>
        /// Raised by PropertyChanged.Fody from each woven property setter. No code here raises it
        /// by hand.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
