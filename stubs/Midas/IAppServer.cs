// Stand-in for the Midas interop assembly of the desktop client's data-access type library, which
// can't be had here. It holds only the provider calls that KNmFaLiq implements.
using System;

namespace Midas
{
    public interface IAppServer
    {
        object AS_ApplyUpdates(string ProviderName, object Delta,
                  int MaxErrors, out int ErrorCount, ref object OwnerData);
        object AS_GetRecords(string ProviderName, Int32 Count,
               out Int32 RecsOut, Int32 Options, string CommandText,
               ref object Params, ref object OwnerData);
        object AS_DataRequest(string ProviderName, Object Data);
        object AS_GetProviderNames();
        object AS_GetParams(string ProviderName, ref object OwnerData);
        object AS_RowRequest(string ProviderName, object Row,
               Int32 RequestType, ref object OwnerData);
        void AS_Execute(string ProviderName, string CommandText,
               ref object Params, ref object OwnerData);
    }
}
