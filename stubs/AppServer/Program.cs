// Stand-in application server: hosts ServicioAppServer on net.tcp://127.0.0.1:{port}/AppServer
// until Ctrl+C.
using System;
using System.ServiceModel;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            ServiceHost host = ServicioAppServer.Abrir(puerto);
            Console.WriteLine("Stand-in AppServer en " + host.Description.Endpoints[0].Address.Uri + " (Ctrl+C para terminar)");
            ManualResetEvent fin = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
            fin.WaitOne();
            host.Close();
        }
    }
}
