/*
 * Gives typed get and set over the running Xamarin.Forms application's Properties dictionary, with
 * a shortcut for the stored user token.
 */
using Xamarin.Forms;

namespace PrideRel.Util
{
    /// <summary>
    /// Values kept on the device between runs, in the application's properties.
    /// </summary>
    public static class LocalSettings
    {
        public static T GetValue<T>(string key, T defaultValue)
        {
            var properties = Application.Current?.Properties;
            // Gives the default when there is no application, no key, or a value of another type,
            // for example a stored int read as string.
            return properties != null && properties.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        public static void SetValue<T>(string key, T value)
        {
            Application.Current.Properties[key] = value;
            // The save is not awaited, so SetValue returns before storage is written.
            Application.Current.SavePropertiesAsync();
        }

        public static string GetUserToken() => GetValue<string>("UserToken", null);
    }
}
