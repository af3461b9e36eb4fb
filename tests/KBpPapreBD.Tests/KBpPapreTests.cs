namespace KBpPapreBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;

    using KactusServer;
    using Xunit;

    public class KBpPapreTests : IDisposable
    {
        private readonly string puerto;
        private ServiceHost host;

        public KBpPapreTests()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            host = Program.Abrir(puerto);
        }

        public void Dispose()
        {
            host.Close();
        }

        private KBpPapre Conectar()
        {
            var papre = new KBpPapre();
            papre.Set_Appserver("localhost", puerto);
            object salida;
            string error;
            Assert.Equal(0, papre.ProgramLogin(new object[] { "ana", "secreto" }, out salida, out error));
            return papre;
        }

        [Fact]
        public void ConectaEIngresaYRechazaLaClaveVacia()
        {
            var papre = Conectar();
            object salida;
            string error;
            Assert.Equal(1, papre.ProgramLogin(new object[] { "ana", "" }, out salida, out error));
            Assert.Equal("Usuario o clave no validos", error);
        }
    }
}
