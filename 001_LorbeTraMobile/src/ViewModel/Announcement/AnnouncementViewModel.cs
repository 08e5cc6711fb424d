/*
 * Holds announcement data for binding. AnnouncementViewModel gets change notification from the
 * PropertyChanged attribute and carries its contacts and photos as observable collections.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PropertyChanged;

namespace LorbeTra.Mobile.ViewModel.Announcement
{
    public class AnnouncementMediaViewModel : INotifyPropertyChanged
    {
        public string Url { get; set; }
        public int DisplayOrder { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    [AddINotifyPropertyChangedInterface]
    public class AnnouncementViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string PreviewMessage { get; set; }
        public string FullMessage { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Both collections start empty rather than null.
        /// </summary>
        public ObservableCollection<AnnouncementContactViewModel> Contacts { get; set; } = new ObservableCollection<AnnouncementContactViewModel>();
        public ObservableCollection<AnnouncementMediaViewModel> Photos { get; set; } = new ObservableCollection<AnnouncementMediaViewModel>();
        /// <summary>
        /// Takes the first photo in collection order, not by DisplayOrder: photos added with orders
        /// 2 then 1 yield the order-2 photo's Url, and no photos gives null.
        /// </summary>
        public string FirstImageUrl
        {
            get
            {
                if (Photos.Count > 0)
                {
                    return Photos.FirstOrDefault()?.Url;
                }
                return null;
            }
        }
    }
}
