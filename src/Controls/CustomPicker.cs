using Xamarin.Forms;

namespace PrideRel.Controls
{
    /// <summary>A picker that names the drop-down image the platform renderer draws beside it.</summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty);

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
    }
}
