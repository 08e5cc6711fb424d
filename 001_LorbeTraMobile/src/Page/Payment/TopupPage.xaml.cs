/*
 * Code-behind for a top-up page; when the amount entry loses focus, its text is rounded up to a
 * whole number or reset to zero.
 */
using System;
using LorbeTra.Mobile.PageModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopupPage : ContentPage
    {
        public TopupPage()
        {
            InitializeComponent();
        }
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Ceiling rounds toward positive infinity, so "12.01" becomes "13" and "-2.5"
                // becomes "-2".
                etAmount.Text = Math.Ceiling(decimal.Parse(etAmount.Text)).ToString(); //Round up amount
            }
            catch (Exception)
            {
                // Empty, null or non-numeric text makes decimal.Parse throw, and the entry falls
                // back to "0".
                etAmount.Text = "0";
            }
        }
    }
}
