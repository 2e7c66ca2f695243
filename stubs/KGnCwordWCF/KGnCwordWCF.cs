// Stand-in for the Kactus application server: each session logs in with ProgramLogin, then every
// operation is answered from its own input; the AS_ operations share one store for the whole server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KGnCwordBD.ServiceReference;

namespace KGnCwordWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KGnCwordWCF : IKGnCwordWCF
    {
        static readonly Dictionary<string, object> proveedores = new Dictionary<string, object>();
        string usuario;
        string empresa;

        void Atiende(string operacion, params object[] argumentos)
        {
            Console.WriteLine(operacion + "(" + string.Join(", ", argumentos.Select(a => a is object[] ? "{" + string.Join(", ", (object[])a) + "}" : Convert.ToString(a))) + ")");
            if (this.usuario == null)
            {
                throw new FaultException("Debe ingresar al sistema");
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin(" + pDataIN[0] + ")");
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])) || string.IsNullOrEmpty(Convert.ToString(pDataIN[1])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario o clave no válidos";
                return 1;
            }
            this.usuario = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { this.usuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Atiende("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Atiende("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Atiende("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Atiende("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Atiende("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Atiende("AsignaEmpresa", pDataIN);
            this.empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Atiende("EjecutarSQL", pDataIN);
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Sentencia vacía";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Atiende("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            lock (proveedores)
            {
                proveedores[ProviderName] = Delta;
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Atiende("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            object datos;
            lock (proveedores)
            {
                proveedores.TryGetValue(ProviderName, out datos);
            }
            RecsOut = datos == null ? 0 : 1;
            return datos;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Atiende("AS_DataRequest", ProviderName, Data);
            return Data[0];
        }

        public object AS_GetProviderNames()
        {
            Atiende("AS_GetProviderNames");
            lock (proveedores)
            {
                return string.Join(",", proveedores.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Atiende("AS_GetParams", ProviderName, OwnerData);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Atiende("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Atiende("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            lock (proveedores)
            {
                proveedores[ProviderName] = CommandText;
            }
        }
    }
}
