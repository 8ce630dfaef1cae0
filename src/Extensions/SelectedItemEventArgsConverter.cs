using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    public class SelectedItemEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as SelectedItemChangedEventArgs)?.SelectedItem;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
