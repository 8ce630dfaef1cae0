using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>True when bytes are present (a picture is held).</summary>
    public class ByteToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is byte[] bytes && bytes.Length > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>True when no bytes are present (no picture yet).</summary>
    public class ByteToBoolnverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is byte[] bytes && bytes.Length > 0);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
