/*
 * COM-visible contract for the remote business operations. Set_Appserver has to run first, because
 * the implementing class builds its service channel there and every other member uses that
 * channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace KGnCwordBD
{
    [ComVisible(true)]
    [Guid("1BE4E53B-B19A-41B0-AE1C-AC50E471819F")]
    public interface IKGnCword
    {
        /// <summary>
        /// valueA and valueB are kept as server and port and handed to ServiceWrapper to open the
        /// channel.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
