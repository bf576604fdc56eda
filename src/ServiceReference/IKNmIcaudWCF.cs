#pragma warning disable 1591

namespace KNmIcaudBD.ServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmIcaudWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKNmIcaudWCF {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmIcaudWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmIcaudWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmIcaudWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmIcaudWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_GetParams", ReplyAction="http://kactus/IKNmIcaudWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmIcaudWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AS_Execute", ReplyAction="http://kactus/IKNmIcaudWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/ProgramLogin", ReplyAction="http://kactus/IKNmIcaudWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/Generic", ReplyAction="http://kactus/IKNmIcaudWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmIcaudWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmIcaudWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmIcaudWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/GenerarRMT", ReplyAction="http://kactus/IKNmIcaudWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmIcaudWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmIcaudWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/procesar", ReplyAction="http://kactus/IKNmIcaudWCF/procesarResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int procesar(object[] pDataIn, out object[] pDataOut, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/progreso", ReplyAction="http://kactus/IKNmIcaudWCF/progresoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int progreso(object[] pDataIn, out object[] pDataOut, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/procTerceros", ReplyAction="http://kactus/IKNmIcaudWCF/procTercerosResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int procTerceros(object[] pDataIn, out object[] pDataOut, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcaudWCF/procesarV2", ReplyAction="http://kactus/IKNmIcaudWCF/procesarV2Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int procesarV2(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
    
}

#pragma warning restore 1591
