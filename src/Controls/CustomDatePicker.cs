using Xamarin.Forms;

namespace PrideRel.Controls
{
    /// <summary>A date picker that the platform renderer draws without a border.</summary>
    public class CustomDatePicker : DatePicker
    {
    }
}
