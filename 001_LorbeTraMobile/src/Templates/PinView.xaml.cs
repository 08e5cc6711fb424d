/*
 * Builds a view whose price label is "RM", then the price, then "/h", so "12" shows as "RM12/h".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Templates
{
    public partial class PinView : ContentView
    {
        public PinView(string price)
        {
            InitializeComponent();
            PriceText.Text = $"RM{price}/h";
        }
    }
}
