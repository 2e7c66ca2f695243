// Stand-in for the Kactus application server: hosts KGnCwordWCF on net.tcp at
// net.tcp://localhost:{puerto}/KGnCwordWCF (puerto: first argument, 8523 when none) until stopped.
using System;
using System.ServiceModel;
using System.Threading;
using KGnCwordBD.ServiceReference;

namespace KGnCwordWCF
{
    public class Program
    {
        public static ServiceHost Abrir(string puerto)
        {
            ServiceHost host = new ServiceHost(typeof(KGnCwordWCF));
            host.AddServiceEndpoint(typeof(IKGnCwordWCF), new NetTcpBinding(SecurityMode.Transport), "net.tcp://localhost:" + puerto + "/KGnCwordWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            string puerto = args.Length > 0 ? args[0] : "8523";
            Abrir(puerto);
            Console.WriteLine("KGnCwordWCF escuchando en net.tcp://localhost:" + puerto + "/KGnCwordWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
