using System;
using System.IO;
using System.Linq;
using PrideRel.Host;
using PrideRel.Platform;
using Prism.Ioc;
using Prism.Navigation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrideRel.Tests
{
    /// <summary>The app started by the host in a fresh data folder, driven through the console screen.</summary>
    public sealed class Phone : IDisposable
    {
        private readonly bool _keepData;

        /// <summary>Starts in <paramref name="dataFolder"/>, else in a new one that is deleted afterwards unless <paramref name="keepData"/>.</summary>
        public Phone(string dataFolder = null, bool keepData = false)
        {
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "PrideRelTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            _keepData = keepData;
            App = Program.Start(DataFolder);
        }

        /// <summary>Signs in as adaeze (AG1001) on LoginPage: [2] user name, [3] password, [5] Login.</summary>
        public static readonly string[] SignIn = { "type 2 adaeze", "type 3 Adaeze#1001", "tap 5" };

        public string DataFolder { get; }

        public App App { get; }

        public Xamarin.Forms.Page Top => NavigationService.TopPage();

        /// <summary>Runs console commands, one a line, and gives back what the screen printed.</summary>
        public string Run(params string[] lines)
        {
            var output = new StringWriter();
            new ConsoleScreen(App, new StringReader(string.Join("\n", lines)), output).Run();
            return output.ToString();
        }

        /// <summary>The number of the element on the last screen printed whose line holds <paramref name="text"/>.</summary>
        public static string Tap(string output, string text)
        {
            var screen = output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
            var line = screen.Split('\n').First(l => l.StartsWith("[") && l.Contains(text));
            return "tap " + line.Substring(1, line.IndexOf(']') - 1);
        }

        /// <summary>Taps the button <paramref name="text"/> of the row that begins with <paramref name="category"/> on the last screen printed.</summary>
        public static string TapIn(string output, string category, string text)
        {
            var screen = output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
            var row = screen.Substring(screen.IndexOf("row: " + category + " |", StringComparison.Ordinal));
            return Tap("== " + row, "(" + text + ")");
        }

        /// <summary>Navigates with the app's own navigation service, then lets the main thread settle.</summary>
        public INavigationResult Navigate(string route)
        {
            ConsolePlatform.RunUntilIdle();
            var navigation = App.Container.Resolve<INavigationService>().NavigateAsync(route);
            ConsolePlatform.RunUntilIdle();
            return navigation.Result;
        }

        public void Dispose()
        {
            if (!_keepData)
                try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
