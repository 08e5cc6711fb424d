/*
 * Price settings for one car and user: a minimum, a maximum and the selected rental price.
 */
namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class CarRentalPriceDTO
    {
        public int CarId { get; set; }
        public string Username { get; set; }
        public decimal MinPrice { get; set; }
        public decimal MaxPrice { get; set; }
        public decimal SelectedRentalPrice { get; set; }
    }
}
