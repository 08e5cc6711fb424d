// Stand-in for Syncfusion.XForms.MaskedEdit.SfMaskedEdit: the app only checks whether an event's sender is one and reads its ClassId and Parent.
using Xamarin.Forms;

namespace Syncfusion.XForms.MaskedEdit
{
    public class SfMaskedEdit : View
    {
    }
}
