/*
 * Declares an asynchronous lookup of a GeocodeLocation from an address string.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.CarOwner;

    public interface IGoogleMapsApiService
    {
        Task<GeocodeLocation> GetCoordinateFromAddress(string address);
    }
}
