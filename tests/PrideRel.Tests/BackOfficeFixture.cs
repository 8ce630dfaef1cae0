using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using PrideRel.BackOffice;

namespace PrideRel.Tests
{
    /// <summary>The back-office stand-in on a free local port, which the app's one setting points at.</summary>
    public sealed class BackOfficeFixture : IDisposable
    {
        private readonly WebApplication _server;

        public BackOfficeFixture()
        {
            var address = FreeAddress();
            Outbox = Path.Combine(Path.GetTempPath(), "PrideRelOutbox", Guid.NewGuid().ToString("N"));
            _server = BackOfficeServer.Start(address, Path.Combine(AppContext.BaseDirectory, "backoffice-data.json"), Outbox);
            Environment.SetEnvironmentVariable("PRIDEREL_BACKOFFICE", address);
        }

        public string Outbox { get; }

        /// <summary>What the back office holds: a test marks payments paid through it.</summary>
        public BackOfficeState State => (BackOfficeState)_server.Services.GetService(typeof(BackOfficeState));

        /// <summary>The mails written so far, oldest first.</summary>
        public string[] Mails() => Directory.Exists(Outbox)
            ? Directory.GetFiles(Outbox).OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];

        public static string FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}";
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PRIDEREL_BACKOFFICE", null);
            _server.StopAsync().Wait();
        }
    }
}
