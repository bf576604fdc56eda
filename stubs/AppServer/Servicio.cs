// Stand-in for the application server: answers IKNmIcaudWCF with what it receives, one instance per
// session. Every operation but BuscarFechaServidor needs the session to have logged in first.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using KNmIcaudBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class Servicio : IKNmIcaudWCF
    {
        private class Proveedor
        {
            public List<object> Registros = new List<object>();
            public object Params;
        }

        private string usuario;
        private readonly Dictionary<string, Proveedor> proveedores = new Dictionary<string, Proveedor>();

        private void ExigirLogin()
        {
            if (usuario == null)
            {
                throw new FaultException("La sesion no ha ingresado: llame primero a ProgramLogin");
            }
        }

        private Proveedor BuscarProveedor(string ProviderName)
        {
            ExigirLogin();
            Proveedor proveedor;
            if (!proveedores.TryGetValue(ProviderName, out proveedor))
            {
                proveedor = new Proveedor();
                proveedores[ProviderName] = proveedor;
            }
            return proveedor;
        }

        private int Eco(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            ExigirLogin();
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn == null ? 0 : pDataIn.Length;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string valor = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(valor))
            {
                pDataOUT = new object[0];
                pStError = "Usuario no valido: el usuario es obligatorio";
                return 1;
            }
            usuario = valor;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            string error;
            return Eco(pDataIN, out pDataOUT, out error);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Eco(pDataIN, out pDataOUT, out pStError);
        }

        public int procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Eco(pDataIn, out pDataOut, out pStError);
        }

        public int progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Eco(pDataIn, out pDataOut, out pStError);
        }

        public int procTerceros(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Eco(pDataIn, out pDataOut, out pStError);
        }

        public int procesarV2(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Eco(pDataIn, out pDataOut, out pStError);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ExigirLogin();
            List<object> salida = new List<object>(pArrPrograma ?? new object[0]);
            salida.Add(pStParams);
            salida.Add(pStTipUsua);
            salida.Add(pStCodUsua);
            pDataOUT = salida.ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ExigirLogin();
            return pDataIN == null ? 0 : pDataIN.Length;
        }

        // The call itself is printed by the formatter, as every call is.
        public void AsignaEmpresa(object[] pDataIN)
        {
            ExigirLogin();
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ExigirLogin();
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            BuscarProveedor(ProviderName).Registros.Add(Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            List<object> registros = BuscarProveedor(ProviderName).Registros;
            RecsOut = registros.Count;
            return registros.ToArray();
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            BuscarProveedor(ProviderName).Params = Params;
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return BuscarProveedor(ProviderName).Params;
        }

        // The contract gives this operation no known type, so the names travel as one string.
        public object AS_GetProviderNames()
        {
            ExigirLogin();
            return string.Join(",", proveedores.Keys);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            ExigirLogin();
            return Data;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            ExigirLogin();
            return Row;
        }
    }
}
