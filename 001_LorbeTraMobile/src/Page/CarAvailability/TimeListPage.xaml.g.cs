#pragma warning disable CS0108
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS8019

using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LorbeTra.Mobile.Page.CarAvailability
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Page\\CarAvailability\\TimeListPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class TimeListPage : global::Xamarin.Forms.ContentPage
    {
        
        public TimeListPage()
        {
            this.InitializeComponent();
        }
    }
}
