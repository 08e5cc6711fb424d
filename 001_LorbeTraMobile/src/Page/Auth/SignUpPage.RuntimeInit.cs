/*
 * Loads the sign-up page's XAML at runtime and binds its three text entries and terms checkbox to
 * the page's fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorbeTra.Mobile.Page.Auth
{
    public partial class SignUpPage : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // The XAML must be loaded first, because the lookups below search the name scope it
            // creates.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::LorbeTra.Mobile.Page.Auth.SignUpPage));
            // Each lookup matches the element's x:Name exactly, so a name missing from the XAML
            // leaves its field null.
            PhoneNumberField = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "PhoneNumberField");
            PasswordField = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "PasswordField");
            ConfirmPasswordField = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "ConfirmPasswordField");
            tosCB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CheckBox>(this, "tosCB");
        }
    }
}
