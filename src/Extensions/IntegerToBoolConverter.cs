/*
 * Maps a non-zero int to true and back to 1 or 0; for example, 5 gives true, which converts back
 * to 1.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class IntegerToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int number && number != 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool flag && flag ? 1 : 0;
    }
}
