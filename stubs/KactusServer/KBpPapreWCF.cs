// Stand-in for the Kactus application server: answers IKBpPapreWCF from providers held in memory,
// shared by all sessions, and writes one line per call it gets.
namespace KactusServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    using KBpPapreBD.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KBpPapreWCF : IKBpPapreWCF
    {
        private static readonly Dictionary<string, List<string>> proveedores = new Dictionary<string, List<string>>();

        private static void Registrar(string operacion, params object[] valores)
        {
            Console.WriteLine(operacion + "(" + string.Join(", ", valores) + ")");
        }

        private static List<string> Registros(string ProviderName)
        {
            List<string> registros;
            if (!proveedores.TryGetValue(ProviderName, out registros))
                throw new FaultException("Proveedor desconocido: " + ProviderName);
            return registros;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, Delta);
            lock (proveedores)
            {
                if (!proveedores.ContainsKey(ProviderName))
                    proveedores[ProviderName] = new List<string>();
                proveedores[ProviderName].AddRange(((string)Delta).Split('\n'));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, CommandText);
            lock (proveedores)
            {
                var registros = Registros(ProviderName).Take(Count < 0 ? int.MaxValue : Count).ToList();
                RecsOut = registros.Count;
                return string.Join("\n", registros);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName, string.Join(", ", Data));
            return string.Join("\n", Data);
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            lock (proveedores)
                return string.Join("\n", proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName);
            lock (proveedores)
                return Registros(ProviderName).Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, Row);
            lock (proveedores)
                return string.Join("\n", Registros(ProviderName).Where(r => r.StartsWith((string)Row)));
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText);
            lock (proveedores)
                OwnerData = Registros(ProviderName).RemoveAll(r => r.StartsWith(CommandText));
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("ProgramLogin", pDataIN[0]);
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])) || string.IsNullOrEmpty(Convert.ToString(pDataIN[1])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario o clave no validos";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0] };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", string.Join(", ", pArrPrograma), pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", pDataIN);
            return pDataIN.Length > 0 ? 0 : 1;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("EjecutarSQL", pDataIN);
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "La sentencia SQL esta vacia";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0] };
            pStError = "";
            return 0;
        }
    }
}
