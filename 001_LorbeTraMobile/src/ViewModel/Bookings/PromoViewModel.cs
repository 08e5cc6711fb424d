/*
 * Describes one promotion card, with its code, texts, discount, terms and expiry, plus a tap
 * command that hands the card to the home page model. The command resolves the page at tap time
 * and does nothing unless the home page is on top.
 */
using System;
using System.Windows.Input;
using LorbeTra.Mobile.PageModel.General;
using LorbeTra.Mobile.ViewModel.Cars;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Bookings
{
    public class PromoViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Code { get; set; }
        public string ShortDesc { get; set; }
        public string FullDesc { get; set; }
        public string ImageUrl { get; set; } 
        public bool IsPercentage { get; set; }
        public decimal DiscountValue { get; set; } 
        public string TNC { get; set; }
        public DateTime ExpiredAt { get; set; } 
        /// <summary>
        /// Stored as given. Nothing here derives it from IsPercentage or DiscountValue, so all
        /// three must be set together to agree.
        /// </summary>
        public string DiscountDisplay { get; set; }
        public ICommand ClickPromoCardCommand { get; set; }

        public PromoViewModel()
        {
            //Click promo card
            ClickPromoCardCommand = new Command(() =>
            {
                //Checking page presence
                if (Application.Current.MainPage is NavigationPage nav)
                {
                    if (nav.CurrentPage is Page.General.HomePage page && page.BindingContext is HomePageModel vm)
                    {
                        // Delegates to the home page model's own promo command, passing this card
                        // as its parameter.
                        vm.ClickPromoCommand.Execute(this);
                    }
                }
            });
        }
    }
}
