/*
 * An Entry subclass that raises its OnBackspace event whenever OnBackspacePressed is called, doing
 * nothing if no handler is attached.
 */
using System;
using Xamarin.Forms;

namespace LorbeTra.Mobile.CustomControl
{
    public class OTPCustomEntry : Entry
    {
        public OTPCustomEntry()
        {
        }
        public event BackspaceEventHandler OnBackspace;
        public delegate void BackspaceEventHandler(object sender, EventArgs e);

        public void OnBackspacePressed()
        {
            if (OnBackspace != null)
            {
                // Sender and args are both null, so handlers cannot tell which entry fired.
                OnBackspace(null, null);
            }
        }
    }
}
