// Stand-in for Prism (Prism.Forms), written from the app's calls: turns a navigation or command
// parameter into the type the caller asks for (e.g. a Guid or int given as a string).
using System;
using System.ComponentModel;
using System.Globalization;

namespace Prism
{
    internal static class ValueConverter
    {
        public static T To<T>(object value)
        {
            if (value is T typed)
                return typed;
            if (value == null)
                return default;
            if (typeof(T) == typeof(string))
                return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);

            var converter = TypeDescriptor.GetConverter(typeof(T));
            if (converter.CanConvertFrom(value.GetType()))
                return (T)converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
