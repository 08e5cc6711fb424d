/*
 * Tracks which home-page tab is selected and, when a list scrolls while a tab past the first is
 * shown, passes the page model's state to that tab's content. The scroll handler does nothing
 * until a selection has set the tab index.
 */
using FreshMvvm;
using System;
using System.Linq;
using Syncfusion.XForms.TabView;
using LorbeTra.Mobile.Enum;
using LorbeTra.Mobile.PageModel;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.ViewModel.Bookings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Index of the selected tab; null until a selection happens.
        /// </summary>
        private int? _currentPage;
        public HomePage()
        {
            InitializeComponent();
        }
        private async void CarListView_OnScrolled(object sender, ScrolledEventArgs e)
        {
            //check nếu đang xem page > 0
            bool SeeSubPage()
            {
                return _currentPage != null && _currentPage > 0;
            }
            if (!SeeSubPage()) return;
            var pageModel = BindingContext as HomePageModel;
            // Tabs are matched by Name against the index text, so index 2 finds the tab named "2";
            // First throws if none matches.
            var result = SubPagesHomePage.Children.OfType<SfTabItem>()
                .First(sfTabItem => sfTabItem.Name == _currentPage.ToString())
                .Content as Templates.HomeSubContainers;
            if (pageModel == null) return;
            await result.OnScrolled(pageModel.StateHomePage);
        }

        private void OnSelectionChanged(object sender, TabSelectionChangedEventArgs e)
        {
            // Parses the new tab index back from its text form.
            _currentPage = int.Parse(e.NewIndex.ToString());
        }
    }
}
