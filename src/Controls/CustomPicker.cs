using Xamarin.Forms;

namespace PrideRel.Controls
{
    public class CustomPicker : Picker
    {
    }
}
