using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace KGnCwordBD
{
    namespace ServiceReference
    {
        [GeneratedCode("System.ServiceModel", "4.0.0.0")]
        [ServiceContract(ConfigurationName = "ServiceReference.IKGnCwordWCF", SessionMode = SessionMode.Required, Namespace = "http://kactus")]
        public interface IKGnCwordWCF
        {
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_ApplyUpdates", ReplyAction = "http://kactus/IKGnCwordWCF/AS_ApplyUpdatesResponse")]
            [ServiceKnownType(typeof(object[]))]
            object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_GetRecords", ReplyAction = "http://kactus/IKGnCwordWCF/AS_GetRecordsResponse")]
            [ServiceKnownType(typeof(object[]))]
            object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_DataRequest", ReplyAction = "http://kactus/IKGnCwordWCF/AS_DataRequestResponse")]
            [ServiceKnownType(typeof(object[]))]
            object AS_DataRequest(string ProviderName, object[] Data);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_GetProviderNames", ReplyAction = "http://kactus/IKGnCwordWCF/AS_GetProviderNamesResponse")]
            object AS_GetProviderNames();
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_GetParams", ReplyAction = "http://kactus/IKGnCwordWCF/AS_GetParamsResponse")]
            [ServiceKnownType(typeof(object[]))]
            object AS_GetParams(string ProviderName, ref object OwnerData);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_RowRequest", ReplyAction = "http://kactus/IKGnCwordWCF/AS_RowRequestResponse")]
            [ServiceKnownType(typeof(object[]))]
            object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AS_Execute", ReplyAction = "http://kactus/IKGnCwordWCF/AS_ExecuteResponse")]
            [ServiceKnownType(typeof(object[]))]
            void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/ProgramLogin", ReplyAction = "http://kactus/IKGnCwordWCF/ProgramLoginResponse")]
            [ServiceKnownType(typeof(object[]))]
            Int32 ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/Generic", ReplyAction = "http://kactus/IKGnCwordWCF/GenericResponse")]
            [ServiceKnownType(typeof(object[]))]
            int Generic(object[] pDataIN, out object[] pDataOUT);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/BuscarFechaServidor", ReplyAction = "http://kactus/IKGnCwordWCF/BuscarFechaServidorResponse")]
            DateTime BuscarFechaServidor();
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/ActualizarSalidas", ReplyAction = "http://kactus/IKGnCwordWCF/ActualizarSalidasResponse")]
            void ActualizarSalidas(string pStCodProg);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/BuscarPathProgramaArreglo", ReplyAction = "http://kactus/IKGnCwordWCF/BuscarPathProgramaArregloResponse")]
            [ServiceKnownType(typeof(object[]))]
            void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/GenerarRMT", ReplyAction = "http://kactus/IKGnCwordWCF/GenerarRMTResponse")]
            [ServiceKnownType(typeof(object[]))]
            int GenerarRMT(object[] pDataIN);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/AsignaEmpresa", ReplyAction = "http://kactus/IKGnCwordWCF/AsignaEmpresaResponse")]
            [ServiceKnownType(typeof(object[]))]
            void AsignaEmpresa(object[] pDataIN);
            [OperationContract(Action = "http://kactus/IKGnCwordWCF/EjecutarSQL", ReplyAction = "http://kactus/IKGnCwordWCF/EjecutarSQLResponse")]
            [ServiceKnownType(typeof(object[]))]
            int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        }
    }
}
