/*
 * Backs a page that shows one announcement and opens its contact entries in other apps. Init
 * receives the announcement and decides whether the contacts area is shown. The view then calls
 * OpenContactAsync for a tapped contact, which picks an email, phone, browser or map launch by the
 * contact's type. Every launch helper wraps its call in a try with an empty catch, so a malformed
 * address or a failed launch ends silently with nothing opened.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.ViewModel.Announcement;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LorbeTra.Mobile.PageModel.Announcement
{
    public class AnnouncementDetailPageModel : BasePageModel
    {
        #region Publics
        /// <summary>
        /// Starts as an empty view model so bindings have an object before Init supplies the real
        /// one.
        /// </summary>
        AnnouncementViewModel _announcement = new AnnouncementViewModel();
        public bool IsExternalLinkVisible
        {
            get
            {
                return isExternalLinkVisible;
            }
            set
            {
                if (isExternalLinkVisible == value) return;
                isExternalLinkVisible = value;
                RaisePropertyChanged(nameof(IsExternalLinkVisible));
            }
        }
        public AnnouncementViewModel Announcement
        {
            get
            {
                return _announcement;
            }
            set
            {
                if (Equals(_announcement, value)) return;
                _announcement = value;
                RaisePropertyChanged(nameof(this.Announcement));
            }

        }

        #endregion


        #region Privates
        private bool isExternalLinkVisible;
        #endregion


        #region Constructors
        public AnnouncementDetailPageModel()
        {
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Any other init data leaves the empty announcement and the hidden contacts area in
            // place.
            if (initData is AnnouncementViewModel vm)
            {
                Announcement = vm;
                // For example, two contacts give true and an empty list gives false.
                IsExternalLinkVisible = vm.Contacts.Count > 0;
            }
        }
        /// <summary>
        /// The Url field carries different text per type: an email address, a phone number, a web
        /// address, or "lat,lng" text for Map. Any type not matched here is opened in the browser,
        /// the same way as a website.
        /// </summary>
        public async Task OpenContactAsync(AnnouncementContactViewModel vm)
        {
            if (vm.ContactType == ContactType.Email)
            {
                await TapEmailAsync(vm.Url);
            }
            else if (vm.ContactType == ContactType.Phone)
            {
                await TapPhoneAsync(vm.Url);
            }
            else if (vm.ContactType == ContactType.Website)
            {
                await TapWebsiteAsync(vm.Url);
            }
            else if (vm.ContactType == ContactType.Map)
            {
                await NavigationAsync(vm.Url);
            }
            else
            {
                await OpenExternalApp(vm.Url);
            }
        }

        async Task OpenExternalApp(string uri)
        {
            try
            {
                // new Uri throws on a relative or malformed string, and the empty catch absorbs
                // it.
                await Browser.OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception )
            {

            }
        }

        async Task TapEmailAsync(string email)
        {
            try
            {
                await Launcher.OpenAsync(new Uri("mailto:" + email));
            }
            catch (Exception )
            {

            }
        }

        async Task TapWebsiteAsync(string uri)
        {
            try
            {
                await Browser.OpenAsync(new Uri(uri), BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception )
            {

            }
        }

        async Task TapPhoneAsync(string hp)
        {
            try
            {
                // iOS receives the number as stored, while other platforms get a plus sign before
                // it: "60123" becomes "tel:60123" on iOS and "tel:+60123" elsewhere.
                if (Device.RuntimePlatform == Device.iOS)
                    await Launcher.OpenAsync("tel:" + hp);
                else
                    await Launcher.OpenAsync("tel:+" + hp);
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Expects "lat,lng". Spaces are stripped first, so " 3.1 , 101.6" becomes "3.1,101.6". Any
        /// other shape, such as three parts or an empty side, opens nothing. double.Parse uses the
        /// invariant culture.
        /// </summary>
        async Task NavigationAsync(string latlng)
        {
            try
            {
                latlng = latlng.Replace(" ", "");

                if (latlng.Contains(","))
                {
                    string[] coor = latlng.Split(',');
                    if (coor.Length == 2)
                    {
                        string lat = coor[0];
                        string lng = coor[1];

                        if (!string.IsNullOrEmpty(lat) && !string.IsNullOrEmpty(lng))
                        {
                            // A side that is not a number, such as "abc", makes Parse throw. The
                            // catch below absorbs it and no map opens.
                            var latD = double.Parse(lat, CultureInfo.InvariantCulture);
                            var lngD = double.Parse(lng, CultureInfo.InvariantCulture);
                            var location = new Xamarin.Essentials.Location(latD, lngD);
                            var options = new MapLaunchOptions { NavigationMode = NavigationMode.Default, Name = "" };

                            await Map.OpenAsync(location, options);

                        }
                    }
                }
            }
            catch (Exception )
            {

            }
        }
        #endregion
    }
}
