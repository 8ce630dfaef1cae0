// Stand-in for Prism (Prism.Forms), written from the app's calls: string-keyed parameters handed
// to a page's view model, also read from a query string such as "a=1&b=2".
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Navigation
{
    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        public NavigationParameters(string query)
        {
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "");
            }
        }

        /// <summary>The value stored under <paramref name="key"/>, or null when there is none.</summary>
        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                    if (entry.Key == key)
                        return entry.Value;
                return null;
            }
        }

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Exists(entry => entry.Key == key);

        /// <summary>The value as a T, converted when it is stored as another type (e.g. a string).</summary>
        public T GetValue<T>(string key) => ValueConverter.To<T>(this[key]);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
