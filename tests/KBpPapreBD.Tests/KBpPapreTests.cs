/*
 * Runs the KBpPapre client against the in-process stub server and checks each call's results end
 * to end. Each test instance finds a free loopback port, hosts the server there and closes it in
 * Dispose. xUnit makes a new instance per test, so every test gets its own host. The stub's
 * provider store is static, so rows written by one test stay visible to the others in the same
 * process. Server faults and dropped sessions are expected to reach the client as a COMException
 * that carries the server's message.
 */
namespace KBpPapreBD.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;

    using KactusServer;
    using Xunit;

    public class KBpPapreTests : IDisposable
    {
        private readonly string puerto;
        /// <summary>
        /// This field is not readonly because the dropped-session test closes this host and opens
        /// another on the same port, which Dispose then closes.
        /// </summary>
        private ServiceHost host;

        public KBpPapreTests()
        {
            // Port 0 makes the OS pick a free loopback port, and the listener is stopped at once
            // so the WCF host can bind that port.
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

        /// <summary>
        /// The stub accepts any non-empty user and password and returns 0 for them, so each test
        /// starts from a logged-in client.
        /// </summary>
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

        [Fact]
        public void EscribeYLeePorUnProveedor()
        {
            var papre = Conectar();
            int errores, registros;
            object owner = null, parametros = DBNull.Value;
            // The delta splits on newlines into two records. The server returns null, which the
            // test expects to arrive as DBNull.Value.
            Assert.Equal(DBNull.Value, papre.AS_ApplyUpdates("clientes", "1 Ana\n2 Beto", 0, out errores, ref owner));
            Assert.Equal(0, errores);
            // A Count of -1 makes the server take every record.
            Assert.Equal("1 Ana\n2 Beto", papre.AS_GetRecords("clientes", -1, out registros, 0, null, ref parametros, ref owner));
            Assert.Equal(2, registros);
            Assert.Equal("", parametros);
            // This uses Contains rather than an exact list because providers added by other tests
            // share the static store.
            Assert.Contains("clientes", ((string)papre.AS_GetProviderNames()).Split('\n'));
            // RowRequest keeps the records that start with the Row text, so "2" matches only "2
            // Beto".
            Assert.Equal("2 Beto", papre.AS_RowRequest("clientes", "2", 0, ref owner));
            Assert.Equal(2, papre.AS_GetParams("clientes", ref owner));
            Assert.Equal("", papre.AS_DataRequest("clientes", DBNull.Value));
        }

        [Fact]
        public void EjecutaUnComandoSobreUnProveedor()
        {
            var papre = Conectar();
            int errores, registros;
            object owner = null, parametros = null;
            papre.AS_ApplyUpdates("empleados", "1 Ana\n2 Beto", 0, out errores, ref owner);
            // Execute removes the records that start with "1" and returns the number removed
            // through OwnerData.
            papre.AS_Execute("empleados", "1", ref parametros, ref owner);
            Assert.Equal(1, owner);
            Assert.Equal("2 Beto", papre.AS_GetRecords("empleados", -1, out registros, 0, "", ref parametros, ref owner));
        }

        [Fact]
        public void GenericDevuelveLoQueRecibe()
        {
            var papre = Conectar();
            object salida;
            Assert.Equal(0, papre.Generic(DBNull.Value, out salida));
            // The server copies pDataIN to pDataOUT, so this is what DBNull.Value becomes on the
            // round trip.
            Assert.Equal(new object[] { "" }, (object[])salida);
            papre.Generic(new object[] { "a", 1 }, out salida);
            Assert.Equal(new object[] { "a", 1 }, (object[])salida);
        }

        [Fact]
        public void EjecutarSQLDevuelveElCodigoYElError()
        {
            var papre = Conectar();
            object salida;
            string error;
            Assert.Equal(0, papre.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])salida);
            Assert.Equal(1, papre.EjecutarSQL(new object[] { "" }, out salida, out error));
            Assert.Equal("La sentencia SQL esta vacia", error);
        }

        [Fact]
        public void BuscaLaFechaDelServidor()
        {
            // The server answers with its own DateTime.Now, so the window allows for the call's
            // time.
            Assert.InRange(Conectar().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void BuscaLosProgramasYActualizaSalidas()
        {
            var papre = Conectar();
            object salida;
            papre.BuscarPathProgramaArreglo(new object[] { "KNmNomina" }, "-e 01", "A", "ana", out salida);
            Assert.Equal(new object[] { "KNmNomina.exe -e 01" }, (object[])salida);
            papre.ActualizarSalidas("KNmNomina");
        }

        [Fact]
        public void AsignaEmpresaYGeneraRMT()
        {
            var papre = Conectar();
            papre.AsignaEmpresa(new object[] { "01" });
            Assert.Equal(0, papre.GenerarRMT(new object[] { "linea" }));
            Assert.Equal(1, papre.GenerarRMT(new object[0]));
        }

        [Fact]
        public void LaFallaDelServidorLlegaConSuMensaje()
        {
            int registros;
            object owner = null, parametros = DBNull.Value;
            // An unknown provider makes the server throw a FaultException, which is expected here
            // as a COMException that keeps the text.
            var ex = Assert.Throws<COMException>(() => Conectar().AS_GetRecords("ninguno", -1, out registros, 0, null, ref parametros, ref owner));
            Assert.Contains("Proveedor desconocido: ninguno", ex.Message);
        }

        [Fact]
        public void LaSesionCaidaPideIngresarDeNuevo()
        {
            var papre = Conectar();
            var otra = Conectar();
            // Closing and reopening the host drops both clients' per-session server instances.
            host.Close();
            host = Program.Abrir(puerto);
            var ex = Assert.Throws<COMException>(() => papre.BuscarFechaServidor());
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            object salida;
            string error;
            // A login on a dropped session is expected to return 1 with a null output and a
            // message, not to throw.
            Assert.Equal(1, otra.ProgramLogin(new object[] { "ana", "secreto" }, out salida, out error));
            Assert.Null(salida);
            Assert.NotEmpty(error);
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            var papre = Conectar();
            papre.Dispose();
            Assert.Throws<COMException>(() => papre.BuscarFechaServidor());
        }
    }
}
