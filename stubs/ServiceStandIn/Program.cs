// Stand-in for the maker's web services, which can't be had. One console program hosts them on
// 127.0.0.1 at the port its command line names, and does their work from its data folder.
//   ServiceStandIn.exe PORT [DATA_FOLDER]
// DATA_FOLDER defaults to the data folder beside the program.
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace ServiceStandIn
{
    /// <summary>
    /// Main takes the port (8731 when no argument is given) and the data folder, then Open hosts
    /// one shared StandIn object behind four unsecured basic-HTTP endpoints, with exception details
    /// sent in faults, and the process sleeps forever to keep the host open.
    /// </summary>
    public static class Program
    {
        public static string DataFolder;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            DataFolder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            ServiceHost host = Open(port);
            Console.WriteLine("Listening on " + host.BaseAddresses[0] + " with data in " + DataFolder);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(new StandIn(), new Uri("http://127.0.0.1:" + port + "/"));
            host.AddServiceEndpoint(typeof(IUpdateService), Binding(), "UpdateService.asmx");
            host.AddServiceEndpoint(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.EFPWebService), Binding(), "EFPWebService.svc");
            host.AddServiceEndpoint(typeof(IPeldaRel), Binding(), "PeldaRel.asmx");
            host.AddServiceEndpoint(typeof(IForm94xWebService), Binding(), "Form94xWebService.asmx");
            ServiceDebugBehavior debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
            debug.HttpHelpPageEnabled = false;
            debug.IncludeExceptionDetailInFaults = true;
            host.Open();
            return host;
        }

        private static BasicHttpBinding Binding()
        {
            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            binding.HostNameComparisonMode = HostNameComparisonMode.Exact;
            return binding;
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public partial class StandIn
    {
    }
}
