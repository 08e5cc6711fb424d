/*
 * Data for one voucher card, with Fody weaving change notification into every property so updates
 * reach bound views. Its redeem command passes the voucher on to AllPromotionsPageModel's own
 * redeem command.
 */
using PropertyChanged;
using System;
using System.ComponentModel;
using System.Windows.Input;
using LorbeTra.Mobile.Page.Voucher;
using LorbeTra.Mobile.PageModel.Voucher;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.Voucher
{
    [AddINotifyPropertyChangedInterface]
    public class VoucherViewModel : INotifyPropertyChanged
    {
        public int Id { get; set; }
        public string ImageUrl { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public string ShortDesc { get; set; }
        public string FullDesc { get; set; }
        public string Tnc { get; set; }

        public DateTime ExpiredDate { get; set; }
        public decimal DiscountValue { get; set; }
        public bool IsPercentage { get; set; }

        /// <summary>
        /// Nullable, so either value may be absent; readers must handle null before using it.
        /// </summary>
        public decimal? MaxDiscountValue { get; set; }
        public decimal? MinSpendValue { get; set; }

        public ICommand RedeemVoucherCommand { get; set; }
        public bool NewVoucher { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public VoucherViewModel()
        {
            // Runs only when the root is a NavigationPage showing AllPromotionsPage; from any
            // other page the tap is silently ignored, and the page model's CanExecute is not
            // checked first.
            RedeemVoucherCommand = new Command(() =>
            {
                if (Xamarin.Forms.Application.Current.MainPage is Xamarin.Forms.NavigationPage)
                {
                    var currentPage = ((Xamarin.Forms.NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;

                    if (currentPage is AllPromotionsPage)
                    {
                        var model = currentPage.BindingContext as AllPromotionsPageModel;
                        model?.RedeemVoucherCommand.Execute(this);
                    }
                }
            });
        }
    }
}
