using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmFaLiqBD;
using Xunit;

// Mono's configuration system is not thread-safe while WCF first reads it, so test classes that
// open hosts and channels at once can fail: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KNmFaLiqBD.Tests
{
    /// <summary>
    /// The stand-in server hosted in-process on a free port, and a KNmFaLiq logged in to it as the
    /// desktop client does: Set_Appserver, then ProgramLogin.
    /// </summary>
    public class LoggedInClient : IDisposable
    {
        public readonly int Port;
        public ServiceHost Host;
        public readonly KNmFaLiq Client = new KNmFaLiq();

        public LoggedInClient()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = AppServer.Program.Open(Port);
            Client.Set_Appserver("localhost", Port.ToString());
            object dataOut;
            string error;
            Assert.Equal(0, Client.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
        }

        /// <summary>Aborts the server and opens a new one on the same port.</summary>
        public void RestartServer()
        {
            Host.Abort();
            Host = AppServer.Program.Open(Port);
        }

        public void Dispose()
        {
            Host.Abort();
        }
    }
}
