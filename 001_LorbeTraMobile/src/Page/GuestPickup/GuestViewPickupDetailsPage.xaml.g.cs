#pragma warning disable 1591

namespace LorbeTra.Mobile.Page.GuestPickup {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Page\\GuestPickup\\GuestViewPickupDetailsPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GuestViewPickupDetailsPage : global::Xamarin.Forms.ContentPage {
        public global::Xamarin.Forms.GoogleMaps.Map _map;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.GoogleMaps.Map map;
        
        public GuestViewPickupDetailsPage() {
            InitializeComponent();
            _map = map;
        }
    }
}
