using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class StringToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as string)?.ToUpper();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => (value as string)?.ToUpper();
    }
}
