/*
 * Exposes a WCF service client to COM callers. Each IServiceFacade and Midas.IAppServer call is
 * forwarded to the channel in com, and WCF errors are turned into COMException. Set_Appserver must
 * run first because it creates the channel and records host and port, and ProgramLogin records the
 * login payload. With these, InicializaServer can rebuild the channel and replay the login.
 * AS_ApplyUpdates, AS_GetRecords and EjecutarSQL do this after communication or timeout failures,
 * AS_DataRequest, AS_GetProviderNames, AS_GetParams and AS_RowRequest after communication failures
 * only, and each then calls once more; the other methods report such failures without retrying.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmFaLiqBD.ServiceReference;
using KactusDiscovery;
namespace KNmFaLiqBD
{
    /// <summary>
    /// AutoDual exposes the public members through a dual class interface for early and late
    /// binding, and the ProgId lets late-bound clients create the object by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("850DD2D6-BEEB-4E1A-A2BE-74A94E75A9F4")]
    [ProgId("KNmFaLiqBD.KNmFaLiq")]    
    public class KNmFaLiq : IServiceFacade, Midas.IAppServer, IDisposable
    {

        #region Variables Locales
        /// <summary>
        /// Replaced on each Set_Appserver call, which aborts the channel from earlier first.
        /// Dispose closes the current one.
        /// </summary>
        IKNmFaLiqWCF com;
        /// <summary>
        /// Fixed session-expiry text used in place of the exception's own message when methods that
        /// do not retry report communication or timeout failures; it is appended to the exception
        /// type name.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente" ;
        //variables que guardan los datos del login de Autenticacion
        object g_data_in;
        /// <summary>
        /// g_data_out and g_Txterror only receive the results of the login replayed by
        /// InicializaServer; g_data_in above holds the payload from the latest ProgramLogin call
        /// and is null until then.
        /// </summary>
        object g_data_out;
        String g_Txterror;

        /// <summary>
        /// Last address given to Set_Appserver, reused by InicializaServer to build a fresh channel
        /// at the same endpoint.
        /// </summary>
        String g_host;
        String g_port;        
        #endregion

        #region AppServer Methods
        /// <summary>
        /// A null service result is returned as DBNull.Value, which COM interop marshals as a null
        /// variant. On a communication or timeout failure the channel is rebuilt, the login is
        /// replayed and the call is made once more.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta,
                  int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            
            object objReturn;
            // FaultException derives from CommunicationException, so it must be caught first; in
            // any other order, service-side faults would trigger a reconnect and retry instead of
            // being reported to the caller.
            try
            {
                objReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);                
                if (objReturn == null)                
                    return DBNull.Value;
                else                
                    return objReturn;
                
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // An exception from the rebuild or the second call leaves the method as thrown,
                // because the later catch clauses of this try do not cover code in a catch block,
                // so it is not wrapped in a COMException.
                InicializaServer();
                objReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (objReturn == null)
                    return DBNull.Value;
                else
                    return objReturn;                
            }
            catch (TimeoutException)
            {
                InicializaServer();
                objReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (objReturn == null)
                    return DBNull.Value;
                else
                    return objReturn;                
            }
            catch (Exception e)
            {
                // The type name is prefixed with no separator, so the COM message reads as the
                // full type name followed directly by the exception text.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// The COM inputs are normalised before the call: a null CommandText becomes an empty
        /// string, and Params is always sent as an object array.
        /// </summary>
        public object AS_GetRecords(string ProviderName, Int32 Count,
               out Int32 RecsOut, Int32 Options, string CommandText,
               ref object Params, ref object OwnerData)
        {
            object objReturn;
            if (CommandText == null) CommandText = "";
            // A DBNull Params becomes "" and is then wrapped, so the service receives { "" }; a
            // scalar such as 7 is sent as { 7 }, and an existing object[] is passed through
            // unchanged.
            if (Params is DBNull) Params = "";
            object[] paramx;
            if (Params is Object[])
                paramx = (Object[])Params;
            else
            {
                paramx = new Object[1];
                paramx[0] = Params;
            }
            try
            {
                objReturn = com.AS_GetRecords(ProviderName, Count,
                  out RecsOut, Options, CommandText, ref paramx, ref OwnerData);

                // Params is reset to an empty string after the call, so the caller never receives
                // the array the service returned through paramx.
                Params = "";

                return objReturn;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // The second call sends the same paramx built before the try, so the normalisation
                // is not repeated.
                InicializaServer();
                objReturn = com.AS_GetRecords(ProviderName, Count,
                  out RecsOut, Options, CommandText, ref paramx, ref OwnerData);

                Params = "";
                return objReturn;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                objReturn = com.AS_GetRecords(ProviderName, Count,
                 out RecsOut, Options, CommandText, ref paramx, ref OwnerData);
                Params = "";
                return objReturn;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Any non-DBNull Data is cast to object[] before the try, so a non-array value throws an
        /// InvalidCastException that the handlers below never see; DBNull is replaced by { "" }.
        /// </summary>
        public object AS_DataRequest(string ProviderName, Object Data)
        {
            object[] paramx;
            if (!(Data is DBNull))
                paramx = (Object[])Data;
            else
            {
                paramx = new Object[1];
                paramx[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, paramx);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures trigger a reconnect and a second call here; a
                // timeout is reported with the session-expiry text instead, as in the next three
                // methods.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, paramx);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row,
               Int32 RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row,
                  RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row,
                  RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// No failure here triggers a reconnect; unlike the other IAppServer methods, a
        /// communication failure is reported with the exception's own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText,
               ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch(CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        #endregion


        /// <summary>
        /// Rebuilds the channel from the saved host and port, then replays the saved login. Only a
        /// return value of 1 is raised, with the returned error text. A communication or timeout
        /// failure during the replayed login returns 0 from ProgramLogin, so this method does not
        /// throw and the caller's retry goes ahead on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
                       
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        #region Funciones de Conexion a AppServer
        public void Set_Appserver(
                  [MarshalAs(UnmanagedType.BStr)]string host, [MarshalAs(UnmanagedType.BStr)]string port)
        {
            // The address is stored before the channel is replaced so that InicializaServer can
            // later rebuild the channel at the same endpoint.
            g_host = host;
            g_port = port;
            // The earlier channel is often faulted, so it is aborted rather than closed.
            if (com != null)
                ((IClientChannel)com).Abort();
                        
            // The service endpoint is built from host and port by ServiceWrapper.
            com = new ServiceWrapper<IKNmFaLiqWCF>(host, port).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closing a faulted WCF channel throws, so a faulted channel is aborted and any other
        /// channel is closed gracefully. The com field is left set afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
        #endregion
        #region Metodos
        /// <summary>
        /// The payload is saved in g_data_in before the call, so even a login that fails becomes
        /// the one InicializaServer replays. Communication and timeout failures do not throw: they
        /// return 0, set the out data to a boxed 0 and put the exception message in p_txtError.
        /// </summary>
        public int ProgramLogin(Object p_data_in, out object p_data_out, out String p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                Object[] dataout;
                // p_data_in must be an object array or null; any other type throws
                // InvalidCastException, which the final handler turns into a COMException.
                int iRetorno = com.ProgramLogin((Object[])p_data_in, out dataout, out p_txtError);
                p_data_out = dataout;
                return iRetorno;
            }
            catch(FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
           }
        /// <summary>
        /// A DBNull input is sent as { "" }, and any other value must be an object array. No
        /// failure triggers a reconnect; communication and timeout errors become the type name
        /// followed directly by the session-expiry text.
        /// </summary>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            Object[] datainx;
            if (pDataIN is DBNull)
            {
                datainx = new Object[1];
                datainx[0] = "";
            }
            else
                datainx = (Object[])pDataIN;
            try
            {
                object[] dataoutx;
                int iRetorno = com.Generic(datainx, out dataoutx);                
                pDataOUT = dataoutx;
                return iRetorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Returns the DateTime produced by the service call. From here on, errors are reported
        /// without a retry, with two spaces between the exception type name and either the
        /// session-expiry text or the exception's own message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void ActualizarSalidas(String pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
                
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// pArrPrograma must be an object array; the array that the service returns is handed back
        /// boxed in pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT)
        {
            try
            {
                Object[] dataout;
                com.BuscarPathProgramaArreglo((Object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataout);                
                pDataOUT = dataout;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }

        /// <summary>
        /// The cast happens inside the try, so a non-array pDataIN is reported as a COMException
        /// whose message starts with the InvalidCastException type name.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                return com.GenerarRMT((Object[])pDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((Object[])pDataIN);
         
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// Like AS_ApplyUpdates, this method retries once after rebuilding the channel when a
        /// communication or timeout failure occurs.
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError)
        {
            Object[] datainx;
            Object[] dataoutx;
            int iRetorno;
            try
            {               
                datainx = (Object[])pDataIN;
                 iRetorno = com.EjecutarSQL(datainx, out dataoutx, out pStError);
                pDataOUT = dataoutx;

                return iRetorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                 // The cast is repeated because datainx is assigned inside the try and so is not
                 // definitely assigned in a catch block; the compiler rejects using it here
                 // without assigning it again.
                 datainx = (Object[])pDataIN;
                 iRetorno = com.EjecutarSQL(datainx, out dataoutx, out pStError);
                pDataOUT = dataoutx;

                return iRetorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                datainx = (Object[])pDataIN;
                iRetorno = com.EjecutarSQL(datainx, out dataoutx, out pStError);
                pDataOUT = dataoutx;

                return iRetorno;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }
        #endregion
    }
}
