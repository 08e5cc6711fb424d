/*
 * An Editor subclass that adds no members beyond an empty constructor.
 */
using Xamarin.Forms;

namespace LorbeTra.Mobile.CustomControl
{
    public class CustomEditor : Editor
    {
        public CustomEditor()
        {
        }
    }
}
