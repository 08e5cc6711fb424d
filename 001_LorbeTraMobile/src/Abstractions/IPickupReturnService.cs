/*
 * Declares asynchronous pickup and return calls: updating rental or review status, and reading the
 * current RentalStatus, its status log, uploaded images with review status, and the latest return
 * method.
 */
namespace LorbeTra.Mobile.Abstractions
{
    using System.Threading.Tasks;
    using LorbeTra.Mobile.DTO.PickupReturn;
    using LorbeTra.Mobile.Enum;

    public interface IPickupReturnService
    {
        Task<bool> UpdateCarRentalStatus(UpdateRentalDTO dto);

        Task<RentalStatus> GetCurrentRentalStatus(GetRentalStatusDTO dto);

        Task<CarRequestStatusLogDTO> GetCarRequestStatusLog(GetCarRequestStatusLogDTO dto);

        /// <summary>
        /// This call, GetCurrentRentalStatus and GetLatestReturnMethod all take GetRentalStatusDTO.
        /// </summary>
        Task<RentalImageReviewStatusDTO> GetRentalUploadedImageAndReviewStatus(GetRentalStatusDTO dto);

        Task<RentalReturnMethodDTO> GetLatestReturnMethod(GetRentalStatusDTO dto);

        Task<bool> UpdateRenterReviewStatus(UpdateReviewStatusDTO dto);
    }
}
