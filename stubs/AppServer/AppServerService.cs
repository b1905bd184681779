// Stand-in for the application server, which can't be had here: answers each call of
// IKNmFaLiqWCF from what the call sends. Records live in memory only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KNmFaLiqBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class AppServerService : IKNmFaLiqWCF
    {
        class Provider
        {
            public List<object> Records = new List<object>();
            public object Params;
        }

        /// <summary>Providers by name, shared by all sessions.</summary>
        static readonly Dictionary<string, Provider> providers = new Dictionary<string, Provider>();

        string user;
        string company;

        void CheckLogin()
        {
            if (user == null)
                throw new FaultException("La sesion no ha ingresado: llame primero a ProgramLogin");
        }

        Provider FindProvider(string name, bool create)
        {
            CheckLogin();
            Provider provider;
            if (!providers.TryGetValue(name, out provider))
            {
                if (!create)
                    throw new FaultException("El proveedor " + name + " no existe");
                providers[name] = provider = new Provider();
            }
            return provider;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            string name = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            string password = pDataIN != null && pDataIN.Length > 1 ? pDataIN[1] as string : null;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                pStError = "Usuario y clave son obligatorios";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user, OperationContext.Current.SessionId };
            pStError = "";
            return 0;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin();
            company = pDataIN[0] as string;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            lock (providers)
                FindProvider(ProviderName, true).Records.Add(Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            lock (providers)
            {
                Provider provider = FindProvider(ProviderName, false);
                provider.Params = Params;
                object[] records = (Count > 0 ? provider.Records.Take(Count) : provider.Records).ToArray();
                RecsOut = records.Length;
                return records;
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            lock (providers)
                FindProvider(ProviderName, true).Params = Params;
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            lock (providers)
                return FindProvider(ProviderName, false).Params;
        }

        public object AS_GetProviderNames()
        {
            CheckLogin();
            lock (providers)
                return string.Join(",", providers.Keys);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin();
            return Row;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin();
            return Data;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = new object[] { user, company }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin();
            Console.WriteLine("Salida de " + user + " del programa " + pStCodProg + " a las " + DateTime.Now);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pArrPrograma.Select(code => (object)string.Join(" ", code + ".exe", pStParams, pStTipUsua, pStCodUsua)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin();
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin();
            pDataOUT = null;
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "La sentencia SQL esta vacia";
                return 1;
            }
            pDataOUT = new object[] { company }.Concat(pDataIN).ToArray();
            pStError = "";
            return 0;
        }
    }
}
