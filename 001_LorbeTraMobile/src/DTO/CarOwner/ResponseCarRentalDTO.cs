/*
 * An owner's answer to one rental request: the new request status, host remarks for collection and
 * return, and delivery and return options, both of which are nullable.
 */
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class ResponseCarRentalDTO
    {
        public string Username { get; set; }
        public int CarRentalRequestId { get; set; }
        public string HostCollectRemarks { get; set; }
        public string HostReturnRemarks { get; set; }
        public CarRentalRequestStatus CarRentalRequestStatus { get; set; }
        public CarDeliveryOption? CarDeliveryOption { get; set; }
        public CarDeliveryOption? CarReturnOption { get; set; }
    }
}
