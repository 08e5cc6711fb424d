/*
 * Declares asynchronous builders that return URL strings: a checkout URL from a DTO, and a 3D
 * token page from name, email and phone.
 */
namespace LorbeTra.Mobile.Abstractions.SenangPay
{
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.SenangPay;

    public interface ISenangPayService
    {
        Task<string> BuildCheckoutURL(SenanyPayCheckoutDTO dto);

        Task<string> Get3DTokenWebUrl(string name, string email, string phone);
    }
}
