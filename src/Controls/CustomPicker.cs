using Xamarin.Forms;

namespace PrideRel.Controls
{
    /// <summary>A picker that shows an image (such as a drop-down arrow) beside its text.</summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty);

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
    }
}
