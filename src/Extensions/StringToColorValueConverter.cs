using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>
    /// Turns a colour written as text ("Red", "#22338B") into that colour.
    /// </summary>
    public class StringToColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string text && !string.IsNullOrWhiteSpace(text) ? new ColorTypeConverter().ConvertFromInvariantString(text) : Color.Default;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
