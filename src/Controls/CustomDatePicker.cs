using Xamarin.Forms;

namespace PrideRel.Controls
{
    public class CustomDatePicker : DatePicker
    {
    }
}
