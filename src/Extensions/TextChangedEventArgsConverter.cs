using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class TextChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as TextChangedEventArgs)?.NewTextValue;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
