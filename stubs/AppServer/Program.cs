// Stand-in for the application server, which can't be had here: hosts AppServerService so that
// KNmFaLiq has something to answer its channel.
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using KactusDiscovery;
using KNmFaLiqBD.ServiceReference;

namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// Opens the service at net.tcp://localhost:port/IKNmFaLiqWCF.
        /// </summary>
        public static ServiceHost Open(int port)
        {
            var host = new ServiceHost(typeof(AppServerService));
            var endpoint = host.AddServiceEndpoint(typeof(IKNmFaLiqWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IKNmFaLiqWCF");
            KnownTypesOperationBehavior.Apply(endpoint.Contract);
            // Without it Mono sends every FaultException with a generic text instead of its own.
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            Open(port);
            Console.WriteLine("AppServer listening on net.tcp://localhost:" + port + "/IKNmFaLiqWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
