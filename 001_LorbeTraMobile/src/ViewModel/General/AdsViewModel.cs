/*
 * Holds one advert's titles, descriptions and image URLs for binding, with change notification
 * woven into each settable property.
 */
using System.Collections.Generic;
using System.Linq;
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.General
{
    [AddINotifyPropertyChangedInterface]
    public class AdsViewModel
    {
        public int Id { get; set; }
        
        public string Title { get; set; }

        public string ShortDesc { get; set; }

        /// <summary>
        /// Returns the first URL, or null when the list is empty or has been replaced by null.
        /// </summary>
        public string FirstImageUrl
        {
            get
            {
                if (ImageUrlList != null)
                {
                    return ImageUrlList.FirstOrDefault();
                }

                return default;
            }
        }
        
        public List<string> ImageUrlList { get; set; } = new List<string>();

        public string LongDesc { get; set; }
    }
}
