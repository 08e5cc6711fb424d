/*
 * Pairs a user with the car id to save as a favourite.
 */
namespace LorbeTra.Mobile.DTO.User
{
    public class SaveFavouriteCarDTO
    {
        public int CarId { get; set; }
        public string Username { get; set; }
    }
}
