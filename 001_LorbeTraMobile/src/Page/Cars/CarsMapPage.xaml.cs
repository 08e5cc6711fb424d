/*
 * Shows a Google map of cars and forwards its events to a CarsMapPageModel taken from
 * BindingContext. A pin tap passes the pin's Tag to PopSelectedCarCommand, and a camera stop
 * passes the new position to MapCameraChangedCommand. If the binding context is another type, both
 * handlers do nothing. Pressing back also closes any open popups.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using LorbeTra.Mobile.Page;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Cars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarsMapPage : ContentPage
    {
       public Map _carMap;

        public CarsMapPage()
        {
            InitializeComponent();
            _carMap = carMap; 
            // Opens the map at a fixed position with zoom level 10.
            _carMap.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(3.1466, 101.6958), 10);
        }

        async void carMap_PinClicked(System.Object sender, Xamarin.Forms.GoogleMaps.PinClickedEventArgs e)
        {
            // Marking the click handled makes the map skip its default pin handling.
            e.Handled = true;
            var bindingContext = BindingContext as PageModel.Cars.CarsMapPageModel;
            bindingContext?.PopSelectedCarCommand.Execute(e.Pin.Tag);
            
        }

        protected override bool OnBackButtonPressed()
        {
            // The popups are closed later on the main thread, so the base result is returned
            // before they finish closing.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAllAsync();
                }
            });

            return base.OnBackButtonPressed();
        }

        void carMap_CameraIdled(System.Object sender, Xamarin.Forms.GoogleMaps.CameraIdledEventArgs e)
        {
            // Any exception thrown by the command is discarded.
            try
            {
                var pageModel = BindingContext as PageModel.Cars.CarsMapPageModel;
                pageModel?.MapCameraChangedCommand.Execute(e.Position);
            }
            catch (Exception)
            {
            }
        }

        ~CarsMapPage()
        {
            _carMap.Pins.Clear();
        }
    }
}
