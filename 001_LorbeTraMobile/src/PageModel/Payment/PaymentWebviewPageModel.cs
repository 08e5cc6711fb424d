/*
 * Holds the address a payment web view should display, taken from the navigation init data.
 */
using System;
namespace LorbeTra.Mobile.PageModel.Payment
{
    public class PaymentWebviewPageModel : BasePageModel
    {
        #region Properties

        // Url
        string url;
        public string Url
        {
            get { return url; }
            set
            {
                // Ordinal comparison means a change notification fires only when the text differs
                // character for character.
                if (string.Equals(url, value, StringComparison.Ordinal))
                    return;
                url = value;
                RaisePropertyChanged("Url");
            }
        }
		#endregion

		#region Constructors
        public PaymentWebviewPageModel()
        { }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Only string init data sets Url; anything else, including null, leaves it unchanged.
            if (initData is string url)
                Url = url;
        }
		#endregion
    }
}
