/*
 * Declares the COM-visible contract, with a fixed GUID, that KNmFaLiq implements for COM clients:
 * choosing the application server, logging in, and forwarding generic, date, SQL and program-path
 * operations.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmFaLiqBD
{
    [ComVisible(true)]
    [Guid("F7E1254E-8AC4-4731-BEB8-5A5443056529")]
    public interface IServiceFacade
    {
        void Set_Appserver([MarshalAs(UnmanagedType.BStr)]string host,
            [MarshalAs(UnmanagedType.BStr)]string port);

        /// <summary>
        /// KNmFaLiq's reconnect logic treats a return value of 1 as a failed login.
        /// </summary>
        int ProgramLogin(Object p_data_in, out object p_data_out,
                        out String p_txtError);
        int Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(String pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);
    }
}
