using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class IntegerToGenderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int gender && gender == 1 ? "Male" : "Female";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value as string == "Male" ? 1 : 0;
    }
}
