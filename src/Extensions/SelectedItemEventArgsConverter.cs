using System;
using System.Globalization;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>Gives a command the selected item of a list's selection event; other event arguments pass unchanged.</summary>
    public class SelectedItemEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is SelectedItemChangedEventArgs args ? args.SelectedItem : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
