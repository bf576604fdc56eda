using System;
using System.Runtime.InteropServices;

namespace KNmIcaudBD
{
    /// <summary>
    /// Interface exposed to COM clients. Its member order fixes the dispatch slots, so new members
    /// should go at the end. The IAppServer members are not part of this interface.
    /// </summary>
    [Guid("7CCB3D27-5AD7-4D84-99FE-C65069AD8C24")]
    [ComVisible(true)]
    public interface IKNmIcaud
    {
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int procesar(object pDataIn, out object pDataOut, out string pStError);
        int progreso(object pDataIn, out object pDataOut, out string pStError);
        int procTerceros(object pDataIn, out object pDataOut, out string pStError);
        int procesarV2(object pDataIn, out object pDataOut, out string pStError);
    }
}
