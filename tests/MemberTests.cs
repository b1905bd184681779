using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;

namespace KNmFaLiqBD.Tests
{
    /// <summary>The members of KNmFaLiq, each tested against the stand-in server hosted in-process.</summary>
    public class MemberTests : IDisposable
    {
        /// <summary>
        /// The initializer runs before the constructor, so the login is done by the time client is
        /// read.
        /// </summary>
        readonly LoggedInClient server = new LoggedInClient();
        readonly KNmFaLiq client;
        readonly Midas.IAppServer appServer;
        object ownerData;
        object dataOut;
        string error;

        public MemberTests()
        {
            client = server.Client;
            appServer = client;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void ProgramLoginAcceptsAUserAndRefusesAnEmptyPassword()
        {
            Assert.Equal(0, client.ProgramLogin(new object[] { "luis", "clave" }, out dataOut, out error));
            Assert.Equal("luis", ((object[])dataOut)[0]);

            Assert.Equal(1, client.ProgramLogin(new object[] { "luis", "" }, out dataOut, out error));
            Assert.Equal("Usuario y clave son obligatorios", error);
        }

        [Fact]
        public void ProgramLoginReportsATransportFailureAsCodeZero()
        {
            // With the host aborted the call fails in transport, yet still gives 0. dataOut then
            // holds the int 0 and error is not empty, so a caller must check error as well as the
            // code.
            server.Host.Abort();
            Assert.Equal(0, client.ProgramLogin(new object[] { "luis", "clave" }, out dataOut, out error));
            Assert.Equal(0, dataOut);
            Assert.NotEmpty(error);
        }

        [Fact]
        public void AppliedRecordsComeBackWithTheParamsWrapped()
        {
            int errorCount, recsOut;
            // The server returns null here, and the client hands it on as DBNull.Value.
            Assert.Same(DBNull.Value, appServer.AS_ApplyUpdates("Records", new object[] { 1, "Ana" }, 0, out errorCount, ref ownerData));
            appServer.AS_ApplyUpdates("Records", new object[] { 2, "Luis" }, 0, out errorCount, ref ownerData);

            // A scalar is sent wrapped in a one-element array: 5 is stored as { 5 }. A count of 1
            // returns only the first applied row, and the ref argument comes back as an empty
            // string.
            object parameters = 5;
            object records = appServer.AS_GetRecords("Records", 1, out recsOut, 0, null, ref parameters, ref ownerData);
            Assert.Equal(new object[] { new object[] { 1, "Ana" } }, records);
            Assert.Equal(1, recsOut);
            Assert.Equal("", parameters);
            Assert.Equal(new object[] { 5 }, appServer.AS_GetParams("Records", ref ownerData));

            // DBNull.Value is sent as { "" }, and a count of -1 returns both rows.
            parameters = DBNull.Value;
            appServer.AS_GetRecords("Records", -1, out recsOut, 0, "", ref parameters, ref ownerData);
            Assert.Equal(2, recsOut);
            Assert.Equal(new object[] { "" }, appServer.AS_GetParams("Records", ref ownerData));
        }

        [Fact]
        public void ProviderCallsReachTheServer()
        {
            // An object[] passes through as it is, without a second wrapping.
            object parameters = new object[] { "p", 1 };
            appServer.AS_Execute("Execute", "UPDATE", ref parameters, ref ownerData);
            Assert.Equal(new object[] { "p", 1 }, appServer.AS_GetParams("Execute", ref ownerData));
            // Provider names come back as one comma-joined string.
            Assert.Contains("Execute", ((string)appServer.AS_GetProviderNames()).Split(','));

            Assert.Equal(new object[] { 1, "a" }, appServer.AS_RowRequest("Execute", new object[] { 1, "a" }, 0, ref ownerData));
            // DBNull.Value reaches the server as { "" }. The nested object[] below survives the
            // round trip only because KnownTypesOperationBehavior is applied on both ends.
            Assert.Equal(new object[] { "" }, appServer.AS_DataRequest("Execute", DBNull.Value));
            var data = new object[] { new object[] { 1, 2 }, "x" };
            Assert.Equal(data, appServer.AS_DataRequest("Execute", data));
        }

        [Fact]
        public void GenericSeesTheCompanyFromAsignaEmpresa()
        {
            client.AsignaEmpresa(new object[] { "EMPRESA01" });
            // The server returns the input count and puts user and company ahead of the inputs. {
            // 1, "a" } gives 2 and { "ana", "EMPRESA01", 1, "a" }; DBNull.Value counts as the
            // single element "".
            Assert.Equal(2, client.Generic(new object[] { 1, "a" }, out dataOut));
            Assert.Equal(new object[] { "ana", "EMPRESA01", 1, "a" }, dataOut);

            Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "ana", "EMPRESA01", "" }, dataOut);
        }

        [Fact]
        public void UtilityCallsReachTheServer()
        {
            // Client and server share this machine's clock, so a one-minute window is enough.
            Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            // Each program code becomes code.exe followed by the params, user type and user code,
            // joined by spaces.
            client.BuscarPathProgramaArreglo(new object[] { "NMLIQ", "NMCON" }, "-p", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NMLIQ.exe -p A ana", "NMCON.exe -p A ana" }, dataOut);
            Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
            // There is nothing to assert; the test passes if no exception is thrown.
            client.ActualizarSalidas("NMLIQ");
        }

        [Fact]
        public void EjecutarSQLSendsTheStatementAndItsValues()
        {
            client.AsignaEmpresa(new object[] { "EMPRESA01" });
            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT * FROM EMPLEADO WHERE CODIGO = ?", 7 }, out dataOut, out error));
            // The company from AsignaEmpresa comes first, then the statement and its values.
            Assert.Equal(new object[] { "EMPRESA01", "SELECT * FROM EMPLEADO WHERE CODIGO = ?", 7 }, dataOut);

            Assert.Equal(1, client.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("La sentencia SQL esta vacia", error);
        }

        [Fact]
        public void SetAppserverAndDisposeCloseTheChannel()
        {
            // Reads the private channel field by its name "com", so renaming that field breaks
            // this test.
            var earlier = (ICommunicationObject)typeof(KNmFaLiq).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
            client.Set_Appserver("localhost", server.Port.ToString());
            Assert.Equal(CommunicationState.Closed, earlier.State);

            client.Dispose();
            var e = Assert.Throws<COMException>(() => client.BuscarFechaServidor());
            Assert.Contains("ObjectDisposedException", e.Message);
        }
    }
}
