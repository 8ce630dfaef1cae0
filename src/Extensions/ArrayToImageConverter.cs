/*
 * Turns non-empty bytes into an image source whose factory opens a new MemoryStream over the same
 * array each time the image loads. Empty arrays, null and other types give null.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace PrideRel.Extensions
{
    /// <summary>A stored picture's bytes as an image; no bytes, no image.</summary>
    public class ArrayToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is byte[] picture && picture.Length > 0 ? ImageSource.FromStream(() => new MemoryStream(picture)) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
