using System;
using System.IO;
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
            _server = BackOfficeServer.Start(address, Path.Combine(AppContext.BaseDirectory, "backoffice-data.json"));
            Environment.SetEnvironmentVariable("PRIDEREL_BACKOFFICE", address);
        }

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
