/*
 * Code-behind for a picture carousel page that creates its own view model on construction and
 * copies each newly selected carousel position into that model's CurrentIndex.
 */
using System;
using CarouselView.FormsPlugin.Abstractions;
using Syncfusion.SfRating.XForms;
using LorbeTra.Mobile.PageModel.Cars;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace LorbeTra.Mobile.Page.Cars
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePicturesCarDetailsPage : ContentPage
    {
        public MorePicturesCarDetailsPage()
        {
            InitializeComponent();
            // The handler below casts this context back to the model, so replacing it with another
            // type silently stops index updates.
            BindingContext = new MorePicturesCarDetailsPageModel();
        }

        private void CarouselViewPositionSelected(Object sender, PositionSelectedEventArgs e)
        {
            if (sender is CarouselViewControl c)
            {
                if (BindingContext is MorePicturesCarDetailsPageModel m)
                {
                    m.CurrentIndex = c.Position;
                }
            }
        }
    }
}
