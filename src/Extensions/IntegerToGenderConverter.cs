using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>Gender 0 shows as Female and any other value as Male.</summary>
    public class IntegerToGenderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int gender && gender == 0 ? "Female" : "Male";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => (value as string) == "Female" ? 0 : 1;
    }
}
