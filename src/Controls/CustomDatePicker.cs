/*
 * Adds a bindable Placeholder string, empty by default, to the stock date picker; nothing in this
 * class draws it.
 */
using Xamarin.Forms;

namespace PrideRel.Controls
{
    /// <summary>A date picker with a placeholder text.</summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomDatePicker), string.Empty);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }
    }
}
