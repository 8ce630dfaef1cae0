using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>
    /// The gender picked by index (0 Female, 1 Male) as its name.
    /// </summary>
    public class IntegerToGenderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is int gender && gender == 1 ? "Male" : "Female";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
