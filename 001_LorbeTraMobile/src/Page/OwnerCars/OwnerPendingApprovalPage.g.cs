namespace LorbeTra.Mobile.Page.OwnerCars {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OwnerPendingApprovalPage : global::Xamarin.Forms.ContentPage {
        
        public OwnerPendingApprovalPage() {
            this.InitializeComponent();
        }
    }
}
