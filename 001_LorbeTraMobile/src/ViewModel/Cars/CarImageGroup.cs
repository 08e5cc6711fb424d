using System;
using System.Collections.Generic;
using LorbeTra.Mobile.Enum;

namespace LorbeTra.Mobile.ViewModel.Cars
{
    /// <summary>
    /// Type is a localized title, not the enum. The constructor copies imageList and throws if it
    /// is null.
    /// </summary>
    public class CarImageGroup : List<CarImageViewModel>
    {
        /// <summary>
        /// Image Type
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Car Image Group Constructor
        /// </summary>
        /// <param name="mainType"></param>
        /// <param name="imageList"></param>
        public CarImageGroup(MainPhotoType mainType, List<CarImageViewModel> imageList) : base(imageList)
        {
            // Any MainPhotoType other than Interior gets the Exterior title.
            Type = mainType == MainPhotoType.Interior ? Resources.Language.AppResources.Interior : Resources.Language.AppResources.Exterior;
        }
    }
}
