/*
 * Negates a bool in both directions; anything that is not a true bool, null included, gives true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class BoolValueInverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool flag && flag);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool flag && flag);
    }
}
