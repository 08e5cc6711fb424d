/*
 * Describes one selectable option whose background and text colours switch with IsSelected.
 */
using LorbeTra.Mobile.Utilities;
using Xamarin.Forms;

namespace LorbeTra.Mobile.ViewModel.General
{
    public class SelectionModel
    {
        public string Value { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// A selected item gets the primary button colour with white text, and an unselected one is
        /// transparent with the primary text colour. This getter and TextColor must change together
        /// to keep the text readable.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                if (IsSelected)
                {
                    return Utils.GetPrimaryButtonColor();
                }

                return Color.Transparent;
            }
        }

        public Color TextColor
        {
            get
            {
                if (IsSelected)
                {
                    return Color.White;
                }

                return Utils.GetPrimaryTextColor();
            }
        }
    }
}
