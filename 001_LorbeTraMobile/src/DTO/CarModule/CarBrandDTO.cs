/*
 * A brand with its identifier, name and list of models, which the constructor starts empty.
 */
using System.Collections.Generic;

namespace LorbeTra.Mobile.DTO.CarModule
{
    public class CarBrandDTO
    {
        public CarBrandDTO()
        {
            Models = new List<CarModelDTO>();
        }
        public int BrandId { get; set; }
        public string BrandName { get; set; }
        public List<CarModelDTO> Models { get; set; }
    }
}
