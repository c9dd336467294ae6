using System;
using System.Net;
using System.Net.Sockets;
using ralrinia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ralrinia.Tests
{
    /// <summary>
    /// The stand-in server, started in-process on a free loopback port, with the program's base URLs pointed at it.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly VoiceStudioServer.Server server;

        public ServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new VoiceStudioServer.Server("http://localhost:" + port + "/");
            server.Start();
            APP.BaseUrl_data = APP.BaseUrl_mainData = "http://localhost:" + port;
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
