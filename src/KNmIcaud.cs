using System;
using KactusDiscovery;
using System.ServiceModel;
using Midas;
using System.Runtime.InteropServices;

namespace KNmIcaudBD
{
    /// <summary>
    /// COM-visible wrapper that forwards every call to one WCF session channel held in com.
    /// Set_Appserver must run before any other member, because com stays null until then.
    /// ProgramLogin should follow it, since reconnection replays the login data that ProgramLogin
    /// stores. Only AS_GetRecords retries on both a dropped connection and a timeout.
    /// AS_ApplyUpdates, EjecutarSQL, AS_DataRequest, AS_GetProviderNames, AS_GetParams and
    /// AS_RowRequest retry only on a dropped connection, since the server may already have run a
    /// call whose answer timed out. Every other member turns both cases into a COMException.
    /// </summary>
    [Guid("DA91C1EC-23EB-4584-BB95-7E16666C2D5E")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmIcaudBD.KNmIcaud")]
    public class KNmIcaud : IKNmIcaud, IAppServer, IDisposable
    {
        /// <summary>
        /// Replaced on every Set_Appserver call. It is cast to IClientChannel in Dispose, so it
        /// must stay the channel object produced by ServiceWrapper.
        /// </summary>
        private ServiceReference.IKNmIcaudWCF com;
        /// <summary>
        /// Last input passed to ProgramLogin. InicializaServer replays it so that a new session is
        /// logged in with the same data.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Endpoint arguments from the last Set_Appserver call, kept so InicializaServer can
        /// rebuild the channel without the caller.
        /// </summary>
        private string g_valueA;
        private string g_valueB;
        /// <summary>
        /// Text appended to the exception type name when a lost connection or timeout is reported
        /// instead of retried.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// A null result from the server is returned as DBNull.Value, so the COM caller always
        /// receives a value rather than a null reference.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object respuesta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (respuesta == null) { return DBNull.Value; }
                return respuesta;
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                // Reconnects, logs in again and retries the call once. If the retry fails, that
                // exception leaves the method unwrapped, because it is thrown inside a catch
                // block.
                InicializaServer();
                object respuesta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (respuesta == null) { return DBNull.Value; }
                return respuesta;
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service contract takes Params as object[]. A DBNull is first turned into "", and
            // any value that is not an array is wrapped in a one-element array. For example,
            // DBNull becomes new object[] { "" } and 5 becomes new object[] { 5 }.
            if (CommandText == null) { CommandText = ""; }
            if (Params is DBNull) { Params = ""; }
            object[] data_in;
            if (Params is object[])
            {
                data_in = (object[])Params;
            }
            else
            {
                data_in = new object[1];
                data_in[0] = Params;
            }
            try
            {
                object respuesta = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                // The caller's Params is always overwritten with "" after a successful call.
                // Server changes to data_in are not passed back.
                Params = "";
                return respuesta;
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                InicializaServer();
                object respuesta = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                Params = "";
                return respuesta;
            }

            catch (TimeoutException excTime)
            {
                InicializaServer();
                object respuesta = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                Params = "";
                return respuesta;
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] data_in = null;

            try
            {
                // Any non-DBNull value must already be object[], or the cast throws
                // InvalidCastException. That exception is caught by the general catch below and
                // reported as a COMException.
                if (!(Data is DBNull))
                {
                    data_in = (object[])Data;
                }
                else
                {
                    data_in = new object[1];
                    data_in[0] = "";
                }
                return com.AS_DataRequest(ProviderName, data_in);
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, data_in);
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.Message);
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the stored endpoint values and logs in again with the stored
        /// login data. If ProgramLogin returns 1, the login text is thrown as a COMException. When
        /// ProgramLogin hits a connection error or timeout, it returns 0, so no exception is thrown
        /// here and the caller's retry runs against that channel.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            int valor = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);
            if (valor == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            // The previous channel is aborted, not closed, since it may be faulted or broken.
            if (com != null) { ((IClientChannel)com).Abort(); }
            com = new ServiceWrapper<ServiceReference.IKNmIcaudWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {}

        /// <summary>
        /// Stores the input before casting it, so a later reconnect replays it even if this call
        /// fails. The input must be object[]; anything else ends in the general catch.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                //Invocar el método utilizando los datos de entrada y guardando los datos de
                //salida enviados en la referencia a "data_out", y de igual modo con el código
                //de error.
                g_data_in = p_data_in;
                object[] data_in = (object[])p_data_in;
                object[] data_out;
                int respuesta = com.ProgramLogin(data_in, out data_out, out p_txtError);
                p_data_out = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                p_data_out = 0;
                p_txtError = cex.Message;
                return 0;
            }

            catch (TimeoutException tout)
            {
                p_data_out = 0;
                p_txtError = tout.Message;
                return 0;
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] data_in;
            // DBNull is sent as new object[] { "" }. Any other value must be object[].
            if (!(pDataIN is DBNull))
            {
                data_in = (object[])pDataIN;
            }
            else
            {
                data_in = new object[1];
                data_in[0] = "";
            }
            try
            {
                object[] data_out;
                int respuesta = com.Generic(data_in, out data_out);
                pDataOUT = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + Message);
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + exc.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                // These members put two spaces between the type name and the message. The AS_
                // members and Generic put nothing in between.
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }

        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }

        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // A null pArrPrograma casts to a null array and is passed on as null. A non-array
                // value ends in the general catch.
                object[] data_in = (object[])pArrPrograma;
                object[] data_out;
                com.BuscarPathProgramaArreglo(data_in, pStParams, pStTipUsua, pStCodUsua, out data_out);
                pDataOUT = data_out;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] data_in = (object[])pDataIN;
                return com.GenerarRMT(data_in);
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] data_in = (object[])pDataIN;
                com.AsignaEmpresa(data_in);
                
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] data_in = (object[])pDataIN;
                object[] data_out;
                int respuesta = com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                InicializaServer();
                object[] data_in = (object[])pDataIN;
                object[] data_out;
                int respuesta = com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return respuesta;
            }

            catch (TimeoutException excTime)
            {
                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public int procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] data_in = (object[])pDataIn;
                object[] data_out;
                int respuesta = com.procesar(data_in, out data_out, out pStError);
                pDataOut = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }
        public int progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] data_in = (object[])pDataIn;
                object[] data_out;
                int respuesta = com.progreso(data_in, out data_out, out pStError);
                pDataOut = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public int procTerceros(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] data_in = (object[])pDataIn;
                object[] data_out;
                int respuesta = com.procTerceros(data_in, out data_out, out pStError);
                pDataOut = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        public int procesarV2(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] data_in = (object[])pDataIn;
                object[] data_out;
                int respuesta = com.procesarV2(data_in, out data_out, out pStError);
                pDataOut = data_out;
                return respuesta;
            }
            catch (System.ServiceModel.FaultException excFau)
            {
                throw new System.Runtime.InteropServices.COMException(excFau.Message);
            }
            catch (System.ServiceModel.CommunicationException excCom)
            {
                throw new System.Runtime.InteropServices.COMException(excCom.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException excTime)
            {

                throw new System.Runtime.InteropServices.COMException(excTime.GetType().FullName + "  " + Message);
            }
            catch (Exception exc)
            {
                throw new System.Runtime.InteropServices.COMException(exc.GetType().FullName + "  " + exc.Message);
            }
        }

        /// <summary>
        /// Closing a faulted WCF channel throws, so a faulted channel is aborted instead. A channel
        /// that was never created needs no cleanup.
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
                else {
                    channel.Close();
                }
            }
        }
    }
}
