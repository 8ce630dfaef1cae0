// Stand-in for the phone (the Xamarin.Forms platform, which is not served here): the services a
// platform hands to Xamarin.Forms (IPlatformServices, system resources, device info, an animation
// ticker, a storage folder) and the file that keeps Application.Properties across runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PrideRel.Platform
{
    sealed class ConsoleServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();

        public bool IsInvokeRequired => Thread.CurrentThread != ConsolePlatform.MainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light here, while a device's platform reports the theme the user has chosen.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => ConsolePlatform.Post(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => ConsolePlatform.AddTimer(interval, callback);
        public Ticker CreateTicker() => new ConsoleTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// A fixed 100 by 20 whatever the view and constraints, where a real platform measures the
        /// view's native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();
        /// <summary>
        /// Only prints the URI; a phone's platform hands it to the system to open.
        /// </summary>
        public void OpenUriAction(Uri uri) => ConsolePlatform.Screen?.Out.WriteLine("open: " + uri);
        public void QuitApplication()
        {
            ConsolePlatform.Screen?.Out.WriteLine("(the app quits)");
            ConsolePlatform.QuitRequested = true;
        }

        /// <summary>
        /// A fixed table that ignores targetElementType and useOldSizes, which the Android platform
        /// uses to pick a size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Large: return 20;
                case NamedSize.Header: case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            // A failed status throws here, whereas Xamarin.Forms' Android services log a warning
            // and give a null stream.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }
    }

    /// <summary>Animation clock: while animations run it ticks every 16 ms on the main queue.</summary>
    sealed class ConsoleTicker : Ticker
    {
        bool running;
        protected override void EnableTimer()
        {
            if (running) return;
            running = true;
            ConsolePlatform.AddTimer(TimeSpan.FromMilliseconds(16), () => { if (running) SendSignals(); return running; });
        }
        protected override void DisableTimer() => running = false;
    }

    sealed class ConsoleDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed values, where a real platform reads them from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class ConsoleResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                resources[key] = new Style(typeof(Label));
            return resources;
        }
    }

    /// <summary>Application.Properties, kept in &lt;data folder&gt;/properties.xml.</summary>
    sealed class PropertiesFile : IDeserializer
    {
        static readonly object FileLock = new object();
        static string FilePath => Path.Combine(ConsolePlatform.DataFolder, "properties.xml");
        static DataContractSerializer Serializer => new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (FileLock)
            {
                try
                {
                    if (File.Exists(FilePath))
                        using (var stream = File.OpenRead(FilePath))
                            return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)Serializer.ReadObject(stream));
                }
                catch (Exception e) { ConsolePlatform.Report(e); }
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (FileLock)
            {
                var temp = FilePath + ".tmp";
                using (var stream = File.Create(temp))
                    Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                File.Move(temp, FilePath, true);
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>The application's storage: files under the data folder.</summary>
    sealed class FolderStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(ConsolePlatform.DataFolder, path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
