// Stand-in for the Kactus application server: hosts KBpPapreWCF on net.tcp://localhost:PORT/KBpPapreWCF
// until its input ends or it is stopped.
namespace KactusServer
{
    using System;
    using System.ServiceModel;

    using KBpPapreBD.ServiceReference;

    public static class Program
    {
        public static ServiceHost Abrir(string puerto)
        {
            var host = new ServiceHost(typeof(KBpPapreWCF));
            host.AddServiceEndpoint(typeof(IKBpPapreWCF), new NetTcpBinding(), "net.tcp://localhost:" + puerto + "/KBpPapreWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var host = Abrir(args[0]);
            Console.WriteLine("KactusServer escuchando en net.tcp://localhost:" + args[0] + "/KBpPapreWCF");
            while (Console.ReadLine() != null)
            {
            }
            host.Close();
        }
    }
}
