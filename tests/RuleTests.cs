using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmFaLiqBD.Tests
{
    /// <summary>
    /// The rules under every member: server faults become COMExceptions, and a broken connection is
    /// retried once after a reconnect and a new login where the member says so. Under Mono only the
    /// first call after a server restart sees the broken connection, so each restart is followed
    /// by the call under test.
    /// </summary>
    public class RuleTests : IDisposable
    {
        readonly LoggedInClient server = new LoggedInClient();
        object ownerData;
        object dataOut;
        string error;

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void ServerFaultsReachTheCallerWithTheirText()
        {
            object parameters = DBNull.Value;
            int recsOut;
            var e = Assert.Throws<COMException>(() => server.Client.AS_GetRecords("Missing", -1, out recsOut, 0, "", ref parameters, ref ownerData));
            Assert.Equal("El proveedor Missing no existe", e.Message);

            var notLoggedIn = new KNmFaLiq();
            notLoggedIn.Set_Appserver("localhost", server.Port.ToString());
            e = Assert.Throws<COMException>(() => notLoggedIn.BuscarFechaServidor());
            Assert.Equal("La sesion no ha ingresado: llame primero a ProgramLogin", e.Message);
        }

        [Fact]
        public void EjecutarSQLAndApplyUpdatesReconnectAndLogInAgain()
        {
            server.RestartServer();
            Assert.Equal(0, server.Client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { null, "SELECT 1" }, dataOut);

            server.RestartServer();
            int errorCount;
            Assert.Same(DBNull.Value, server.Client.AS_ApplyUpdates("Reconnect", "x", 0, out errorCount, ref ownerData));
        }

        [Fact]
        public void AReconnectStopsWhenTheStoredLoginIsRefused()
        {
            server.Client.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error);
            server.RestartServer();
            var e = Assert.Throws<COMException>(() => server.Client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal("Usuario y clave son obligatorios", e.Message);
        }

        [Fact]
        public void GenericDoesNotReconnect()
        {
            server.RestartServer();
            var e = Assert.Throws<COMException>(() => server.Client.Generic(new object[] { 1 }, out dataOut));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);
        }
    }
}
