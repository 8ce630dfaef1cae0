using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>A stored gender (0 female, 1 male) as the word the client pictures are named by.</summary>
    public class IntegerToGenderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int gender && gender == 0 ? "Female" : "Male";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => string.Equals(value as string, "Female", StringComparison.OrdinalIgnoreCase) ? 0 : 1;
    }
}
