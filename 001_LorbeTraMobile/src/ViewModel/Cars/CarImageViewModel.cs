/*
 * Describes one car photo by its URL and CarPhotoType, and derives from that type whether the
 * photo counts as interior or exterior.
 */
using System;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    public class CarImageViewModel
    {
        /// <summary>
        /// Image Url
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Image Type
        /// </summary>
        public CarPhotoType Type { get; set; }

        /// <summary>
        /// Main Type
        /// </summary>
        public MainPhotoType MainType
        {
            get
            {
                // Only these five photo types count as interior.
                if (Type == CarPhotoType.InteriorDriver || Type == CarPhotoType.InteriorRear || Type == CarPhotoType.Optional || Type == CarPhotoType.Dashboard || Type == CarPhotoType.InstrumentPanel)
                    return MainPhotoType.Interior;

                // Every other CarPhotoType value falls through to Exterior.
                return MainPhotoType.Exterior;
            }
        }
    }
}
