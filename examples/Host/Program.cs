using System;
using System.IO;
using Plugin.Media;
using PrideRel.Platform;

namespace PrideRel.Host
{
    /// <summary>The launcher's part: starts the platform, builds the app and runs the console screen.</summary>
    public static class Program
    {
        public static void Main()
        {
            var dataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("PRIDEREL_DATA") ?? "data");
            Directory.CreateDirectory(dataFolder);
            var app = Start(dataFolder);
            new ConsoleScreen(app, Console.In, Console.Out).Run();
        }

        /// <summary>Starts the platform on this thread and the app in it, as a phone's launcher does.</summary>
        public static App Start(string dataFolder)
        {
            ConsolePlatform.Init(dataFolder);
            CrossMedia.PathRequested = ConsolePlatform.AskPath;
            var app = new App(new HostInitializer(dataFolder));
            app.SendStart();
            return app;
        }
    }
}
