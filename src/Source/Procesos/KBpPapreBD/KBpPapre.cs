/*
 * Exposes a remote WCF service to COM clients. A COM-visible class forwards each call over a
 * channel to the IKBpPapreWCF contract, converts COM variants (object, DBNull) into the object[]
 * shapes that contract takes, and turns failures into COMException. Callers must first call
 * Set_Appserver to open the channel and then ProgramLogin, and both store their inputs in fields.
 * When an AS_ provider call gets a CommunicationException, InicializaServer uses those stored
 * values to open a new channel, log in again and repeat the call once. The other methods report
 * communication failures without reconnecting, and Dispose closes or aborts the channel.
 */
namespace KBpPapreBD
{
    using System;
    using System.Runtime.InteropServices;

    using KBpPapreBD.ServiceReference;
    using KactusDiscovery;

    /// <summary>
    /// The COM-facing signatures take plain object where the service contract takes object[], so
    /// COM clients can pass variant arrays or DBNull and the class does the conversion.
    /// </summary>
    [ComVisible(true)]
    [Guid("4366D9E5-2C9D-4B7A-8F20-BCB33196CF3E")]
    public interface IKBpPapre
    {
        void Set_Appserver(string servidor, string puerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }

    /// <summary>
    /// AutoDual exposes the class's public members, including the provider AS_ methods, to both
    /// early- and late-bound COM callers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("C2941EF9-198A-44B5-9BCB-595AF93786D8")]
    [ProgId("KBpPapreBD.KBpPapre"), ComVisible(true)]
    public class KBpPapre : IKBpPapre, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the service, replaced by every Set_Appserver call; every forwarding method
        /// goes through it.
        /// </summary>
        private IKBpPapreWCF com;
        /// <summary>
        /// Fixed text appended to the exception type name in place of the original message for
        /// timeouts and, in several methods, communication failures.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login input kept by ProgramLogin so InicializaServer can log in again with the same data
        /// after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These two receive the outputs of the silent relogin in InicializaServer; only g_Txterror
        /// is read afterwards, as the exception text.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Endpoint kept by Set_Appserver so InicializaServer can rebuild the channel to the same
        /// server.
        /// </summary>
        private string g_servidor;
        private string g_puerto;



        public KBpPapre()
        {

        }

        /// <summary>
        /// Rebuilds the session: a new channel to the saved endpoint, then a login with the saved
        /// input. It needs an earlier Set_Appserver and ProgramLogin. Any nonzero login result
        /// becomes a COMException carrying the server's error text, so the retrying caller never
        /// repeats its call on a session that is not logged in.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) != 0)
                throw (new COMException(g_Txterror));
        }

        /// <summary>
        /// The SessionMode.Required contract means a new channel starts a new server session. That
        /// session has no login until ProgramLogin runs again.
        /// </summary>
        public void Set_Appserver(string servidor, string puerto)
        {
            g_servidor = servidor;
            g_puerto = puerto;

            // The old channel is aborted rather than closed, so replacing a faulted channel does
            // not throw here.
            if (this.com != null)
                ((System.ServiceModel.IClientChannel)this.com).Abort();
            this.com = new ServiceWrapper<IKBpPapreWCF>(servidor, puerto).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {


        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException is caught before CommunicationException because it derives from it.
            // Errors the server reports go straight back as COMException, and only transport
            // failures take the reconnect path.
            try
            {
                object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is mapped to DBNull.Value, which COM interop marshals as a Null
                // variant instead of Empty.
                if (resultado is null)
                    return DBNull.Value;
                return resultado;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // One retry after reconnecting. An exception thrown by the retry leaves the catch
                // block as is and is not wrapped by the handlers below.
                InicializaServer();
                object resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (resultado is null)
                    return DBNull.Value;
                return resultado;
            }
            catch (TimeoutException ex)
            {
                // Timeouts do not reconnect; the message is the exception type name, two spaces,
                // and the fixed inactivity text.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// The contract needs a non-null command string and an object[] of parameters, so the
        /// variant arguments are normalised before the call. Example: Params of 5 is sent as {5},
        /// and DBNull becomes "" and then {""}.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";
            if (Params is DBNull)
                Params = "";
            object[] arr;
            if (Params is object[])
                arr = (object[])Params;
            else
            {
                arr = new object[1];
                arr[0] = Params;
            }
            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arr, ref OwnerData);
                // Whatever the service returns in arr, the caller's Params is set to "" after the
                // call, so updated parameters are not passed back.
                Params = "";
                return result;
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw (new COMException(Excep.Message));
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Same single reconnect-and-retry as AS_ApplyUpdates, reusing the already
                // normalised arr.
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arr, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Message));
            }
            catch (Exception Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Excep.Message));
            }
        }

        public object AS_DataRequest(String ProviderName, object Data)
        {
            // The cast is before the try block, so a Data value that is neither DBNull nor an
            // object[] throws InvalidCastException directly, not a COMException.
            object[] argumentos;
            if (!(Data is DBNull))
                argumentos = (object[])Data;
            else
            {
                // A DBNull payload is sent as a one-element array holding "", the same placeholder
                // Generic uses.
                argumentos = new object[1];
                argumentos[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, argumentos);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw (new COMException(Excep.Message));
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, argumentos);
            }
            catch (TimeoutException Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Message));
            }
            catch (Exception Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Excep.Message));
            }
        }

        /// <summary>
        /// Carries no arguments, so the retry after InicializaServer simply repeats the call.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + Excep.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw (new COMException(Excep.Message));
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Message));
            }
            catch (Exception Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Excep.Message));
            }
        }

        /// <summary>
        /// Row and OwnerData pass through unchanged; OwnerData is by reference, so values the
        /// service returns in it reach the caller.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw (new COMException(Excep.Message));
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Message));
            }
            catch (Exception Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Excep.Message));
            }
        }

        /// <summary>
        /// This provider call does not reconnect: a CommunicationException comes back as a
        /// COMException with its own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (TimeoutException Excep)
            {
                throw (new COMException(Excep.GetType().FullName + Message));
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + Excep.Message);
            }

        }


        /// <summary>
        /// Stores the input before casting it, so InicializaServer can repeat this login after a
        /// reconnect. The return value is the service's login code, and InicializaServer treats
        /// anything other than 0 as failure.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] arrEnt = (object[])p_data_in;
                object[] arrSal;
                int resultado = com.ProgramLogin(arrEnt, out arrSal, out p_txtError);


                p_data_out = arrSal;

                return resultado;
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (TimeoutException Excep)
            {
                p_data_out = null;
                p_txtError = Excep.Message;
                return 1;
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.Message);
            }

        }

        /// <summary>
        /// A DBNull input is sent as {""}; any other value must already be an object[]. The cast is
        /// outside the try, so a wrong type is not turned into a COMException.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrEnt;
            if (pDataIN is System.DBNull)
            {

                arrEnt = new object[1];
                arrEnt[0] = "";
            }
            else
            {

                arrEnt = (object[])pDataIN;
            }
            try
            {
                object[] arrSal;
                var result = com.Generic(arrEnt, out arrSal);
                pDataOUT = arrSal;
                return result;
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + Excep.Message);
            }
        }

        /// <summary>
        /// Returns whatever date and time the service reports. Failures use the same wrapping as
        /// the remaining methods, with two spaces between the type name and the text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Excep.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Excep.Message);
            }
        }

        /// <summary>
        /// The program array is cast inside the try, so a non-array argument is reported through
        /// the final catch as a COMException with the InvalidCastException type name.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {

                object[] arrEnt = (object[])pArrPrograma;
                object[] arrSal;
                com.BuscarPathProgramaArreglo(arrEnt, pStParams, pStTipUsua, pStCodUsua, out arrSal);
                pDataOUT = arrSal;
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Excep.Message);
            }
        }

        /// <summary>
        /// Sends the input unchanged as object[] and returns the service's integer result without
        /// interpreting it.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arrEnt = (object[])pDataIN;
                return com.GenerarRMT(arrEnt);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Excep.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arrEnt = (object[])pDataIN;
                com.AsignaEmpresa(arrEnt);
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Excep.Message);
            }
        }

        /// <summary>
        /// The status code and error text come from the service unchanged. Only transport, timeout
        /// and unexpected errors become COMException.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] arrEnt = (object[])pDataIN;
                object[] arrSal;
                int resultado = com.EjecutarSQL(arrEnt, out arrSal, out pStError);
                pDataOUT = arrSal;
                return resultado;
            }
            catch (System.ServiceModel.FaultException Excep)
            {
                throw new COMException(Excep.Message);
            }
            catch (System.ServiceModel.CommunicationException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Message);
            }
            catch (Exception Excep)
            {
                throw new COMException(Excep.GetType().FullName + "  " + Excep.Message);
            }
        }
        /// <summary>
        /// A faulted channel must be aborted because Close on a faulted WCF channel throws.
        /// Otherwise Close ends the session in order.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                    ((System.ServiceModel.IClientChannel)com).Abort();
                else
                    ((System.ServiceModel.IClientChannel)com).Close();
            }
        }
    }
}
