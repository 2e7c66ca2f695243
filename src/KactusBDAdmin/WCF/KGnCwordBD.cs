/*
 * Exposes a session-based WCF service as a COM object, so COM clients, including ones using the
 * Midas IAppServer interface, can call it with variants. Set_Appserver must run before any other
 * call because it creates the channel. ProgramLogin records its login data so that reconnects can
 * replay it. Each method casts incoming variants to object[], forwards them to the channel and
 * returns the results as plain objects. A FaultException becomes a COMException carrying the
 * service's message. In some methods a CommunicationException or TimeoutException triggers
 * InicializaServer, which rebuilds the channel and logs in again before retrying once; other
 * methods report the inactivity Message instead.
 */
using System;
using System.Runtime.InteropServices;
using KGnCwordBD.ServiceReference;
using System.ServiceModel;
using KactusDiscovery;

namespace KGnCwordBD
{
    [ComVisible(true)]
    [Guid("47A44840-C53B-4CC3-BEB0-8354CCCA9359")]
    [ProgId("KGnCwordBD.KGnCword")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class KGnCword : IKGnCword, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the remote service; it is null until Set_Appserver runs and is replaced on
        /// every reconnect.
        /// </summary>
        IKGnCwordWCF com;
        /// <summary>
        /// Last login input given to ProgramLogin, replayed by InicializaServer when it reconnects.
        /// </summary>
        object g_data_in;
        object g_data_out;
        /// <summary>
        /// Error text from the replayed login; InicializaServer throws it when that login returns
        /// 1.
        /// </summary>
        string g_Txterror;
        /// <summary>
        /// Server and port from Set_Appserver, kept so InicializaServer can build a fresh channel.
        /// </summary>
        string g_servidor;
        string g_puerto;
        /// <summary>
        /// Fixed Spanish message (inactivity time exceeded, please log in again), appended to the
        /// exception type name when a communication or timeout error is not retried.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";


        #region Appserver
        /// <summary>
        /// Sends a delta to the service; both communication and timeout errors lead to one
        /// reconnect and one retry.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object data = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is turned into DBNull.Value so the COM caller receives a Null
                // variant instead of an empty reference.
                return data == null ? DBNull.Value : data;
            }
            catch (FaultException ex)
            {
                // FaultException is caught first because it derives from CommunicationException;
                // otherwise service-side faults would trigger a reconnect.
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // The retry runs inside the catch block, so if it fails again that exception
                // leaves the method as it is, not as a COMException.
                this.InicializaServer();
                object data = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return data == null ? DBNull.Value : data;
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer();
                object data = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return data == null ? DBNull.Value : data;
            }
            catch (Exception ex)
            {
                // Any other exception is reported with its full type name directly in front of the
                // message, with no separator, e.g. "System.InvalidCastException" followed by the
                // text.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // Normalises COM nulls: a null CommandText becomes "" and a DBNull Params becomes "",
            // so the service never receives DBNull.
            if (CommandText == null) { CommandText = ""; }
            if (Params is DBNull) { Params = ""; }

            object[] arrayParameters;

            // An array Params is passed unchanged and any scalar is wrapped in a one-element
            // array: Params = 5 gives {5}, and a DBNull (already turned into "") gives {""}.
            if (Params is object[] && !(Params is DBNull))
            {
                arrayParameters = (object[])Params;
            }
            else
            {
                arrayParameters = new object[1];
                arrayParameters[0] = Params;
            }

            try
            {
                Object data = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParameters, ref OwnerData);
                // Params goes back to the caller as ""; whatever the service returns through
                // arrayParameters is not copied into it.
                Params = "";
                return data;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                this.InicializaServer();
                Object data = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParameters, ref OwnerData);
                Params = "";
                return data;
            }
            catch (TimeoutException ex)
            {
                this.InicializaServer();
                Object data = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrayParameters, ref OwnerData);
                Params = "";
                return data;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull or an object[]; the cast sits outside the try, so any other type
        /// surfaces as an InvalidCastException and not as a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrayParameters;

            if (!(Data is DBNull))
            {
                arrayParameters = (object[])Data;
            }
            else
            {
                // DBNull becomes a one-element array holding "", the same convention AS_GetRecords
                // uses.
                arrayParameters = new object[1];
                arrayParameters[0] = "";
            }

            try
            {
                return this.com.AS_DataRequest(ProviderName, arrayParameters);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A dropped session is rebuilt and the request is sent once more.
                this.InicializaServer();
                return this.com.AS_DataRequest(ProviderName, arrayParameters);
            }
            catch (TimeoutException ex)
            {
                // Unlike communication errors, a timeout here is not retried; it is reported with
                // the inactivity Message.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same handling as AS_DataRequest: reconnect and retry on communication errors, inactivity
        /// message on timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return this.com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                this.InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// OwnerData is passed by reference so values the service sets in it reach the COM caller.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                this.InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row is forwarded as received, with no array conversion; error handling matches
        /// AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                this.InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Has no reconnect: every communication error, including a lost session, goes back to the
        /// caller as a COMException.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Leaves the channel unset; callers create it through Set_Appserver.
        /// </summary>
        public KGnCword()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the stored server and port, then replays the last ProgramLogin
        /// input. Only a login result of 1 counts as failure. ProgramLogin returns 0 on its own
        /// communication or timeout errors, so those do not stop the caller's retry.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Stores server and port first so a later InicializaServer can reuse them, then takes a
        /// new channel from ServiceWrapper, replacing any previous reference.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_servidor = valueA;
            g_puerto = valueB;

            ServiceWrapper<IKGnCwordWCF> channelFactory = new ServiceWrapper<IKGnCwordWCF>(valueA, valueB);
            com = channelFactory.Channel;
        }
        
        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// A faulted channel is aborted because Close on a faulted WCF channel throws; any other
        /// state is closed normally. Nothing happens if Set_Appserver never ran.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                IClientChannel channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }


        #region Reglas de Negocio

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the call, so even a login that fails is what
                // InicializaServer replays later.
                g_data_in = p_data_in;
                // p_data_in must be an object[]; any other type is reported as a COMException by
                // the last catch.
                object[] arrayParameters = (object[])p_data_in;
                object[] o_data_out;
                int returnS = this.com.ProgramLogin(arrayParameters, out o_data_out, out p_txtError);
                p_data_out = o_data_out;
                return returnS;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication and timeout failures are not thrown: the method returns 0, sets
                // p_data_out to a boxed 0 and puts the exception text in p_txtError.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            // DBNull input is sent as {""}; any other input must be an object[], and this cast
            // runs before the try.
            object[] arrayParameters = pDataIN is DBNull ? new object[1] { "" } : (object[])pDataIN;
            try
            {
                object[] o_data_out;
                int returnS = this.com.Generic(arrayParameters, out o_data_out);
                pDataOUT = o_data_out;
                return returnS;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic never reconnects; communication and timeout errors both carry the
                // inactivity Message.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Returns the server's date and time. Errors here put two spaces between the type name and
        /// the message, unlike the AS_ methods.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// Sends the program code unchanged; errors are handled as in BuscarFechaServidor, with no
        /// retry.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {

            try
            {
                // pArrPrograma must be an object[]; the array the service returns through its out
                // parameter is passed back as pDataOUT.
                object[] ArrPrograma = (object[])pArrPrograma;
                object[] arrayParameters;
                com.BuscarPathProgramaArreglo(ArrPrograma, pStParams, pStTipUsua, pStCodUsua, out arrayParameters);
                pDataOUT = arrayParameters;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged and never reconnects.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arrayParameters = (object[])pDataIN;
                return this.com.GenerarRMT(arrayParameters);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// pDataIN must be an object[]; nothing is returned, so only a thrown COMException reports
        /// failure.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arrayParameters = (object[])pDataIN;
                this.com.AsignaEmpresa(arrayParameters);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The only business method that reconnects: communication and timeout errors both call
        /// InicializaServer and then repeat the SQL call once.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] arrayParameters = (object[])pDataIN;
                object[] objParams;
                int returnS = this.com.EjecutarSQL(arrayParameters, out objParams, out pStError);
                pDataOUT = objParams;
                return returnS;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                // Locals declared in the try block are out of scope here, so the cast and the out
                // variable are declared again.
                object[] arrayParameters = (object[])pDataIN;
                object[] objParams;
                int returnS = this.com.EjecutarSQL(arrayParameters, out objParams, out pStError);
                pDataOUT = objParams;
                return returnS;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                object[] arrayParameters = (object[])pDataIN;
                object[] objParams;
                int returnS = this.com.EjecutarSQL(arrayParameters, out objParams, out pStError);
                pDataOUT = objParams;
                return returnS;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion
    }
}
