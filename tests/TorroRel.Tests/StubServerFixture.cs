/*
 * xUnit builds one instance per test class that asks for it through IClassFixture and disposes it
 * after that class's tests, so those tests share one server, one port and one set of services,
 * while AuthTests and WorkspaceTests each get their own. The server reads data.json from the test
 * output folder, so expected names and values in the tests come from that file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SelnonixServer;
using TorroRel.Services.Http;
using TorroRel.Services.Interfaces;
using Unity;

namespace TorroRel.Tests
{
    /// <summary>
    /// Starts the stand-in Selnonix server on a free port and resolves the services the way the
    /// add-in does, through TorroRelModule.Configure.
    /// </summary>
    public sealed class StubServerFixture : IDisposable
    {
        /// <summary>
        /// These must match a user in data.json, or every password sign-in in the tests fails.
        /// </summary>
        public const string User = "anna";
        public const string Password = "anna-pass";

        private readonly SelnonixStubServer _server;

        public string Domain { get; }
        public ISelnonixAuthApiService Auth { get; }
        public ISelnonixWorkspaceApiService Workspaces { get; }
        public ISelnonixHttpClient Http { get; }

        public StubServerFixture()
        {
            var port = FreePort();
            _server = new SelnonixStubServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
            _server.Start(port);
            Domain = "http://localhost:" + port;

            var container = new UnityContainer();
            TorroRelModule.Configure(container);
            Auth = container.Resolve<ISelnonixAuthApiService>();
            Workspaces = container.Resolve<ISelnonixWorkspaceApiService>();
            Http = container.Resolve<ISelnonixHttpClient>();
        }

        /// <summary>
        /// Port 0 lets the system pick an unused loopback port; stopping the probe frees it again
        /// for the server or, in AuthTests, leaves it with no listener.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Closing the listener ends the server's serving loop.
        /// </summary>
        public void Dispose() => _server.Stop();
    }
}
