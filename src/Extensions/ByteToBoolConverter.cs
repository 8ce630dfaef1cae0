using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class ByteToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is byte[] bytes && bytes.Length > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
