/*
 * Names one car and the username of its owner.
 */
namespace LorbeTra.Mobile.DTO.CarOwner
{
    public class ActiveCarDTO
    {
        public int CarId { get; set; }
        public string CarOwnerUsername { get; set; }
    }
}
