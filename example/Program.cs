// Does the desktop client's part: creates KNmFaLiq, logs in and runs a few calls.
// Usage: Example.exe <host> <port> <user> <password>
using System;
using KNmFaLiqBD;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var client = new KNmFaLiq();
            // Set_Appserver must come before any other call; calling it again closes the channel
            // it built earlier.
            client.Set_Appserver(args[0], args[1]);

            object dataOut;
            string error;
            // Each later call needs this login: without it the server's fault reaches the caller
            // as a COMException. A nonzero code means refused, with the reason in error.
            if (client.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error) != 0)
            {
                Console.WriteLine("Login refused: " + error);
                return 1;
            }
            Console.WriteLine("Login: " + string.Join(", ", (object[])dataOut));

            client.AsignaEmpresa(new object[] { "EMPRESA01" });
            Console.WriteLine("Server date: " + client.BuscarFechaServidor());

            Midas.IAppServer appServer = client;
            int errorCount, recsOut;
            object ownerData = null;
            // Stores the row under provider Empleados and creates the provider if needed;
            // AS_GetRecords on a provider never written to throws, so this call must come first.
            appServer.AS_ApplyUpdates("Empleados", new object[] { 1, "Ana" }, 0, out errorCount, ref ownerData);
            object parameters = DBNull.Value;
            // A count of -1 returns every stored record, and each one comes back as the object[]
            // that was applied.
            var records = (object[])appServer.AS_GetRecords("Empleados", -1, out recsOut, 0, "", ref parameters, ref ownerData);
            Console.WriteLine("Records (" + recsOut + "):");
            foreach (object[] record in records)
                Console.WriteLine("  " + string.Join(", ", record));

            int code = client.EjecutarSQL(new object[] { "SELECT * FROM EMPLEADO WHERE CODIGO = ?", 1 }, out dataOut, out error);
            Console.WriteLine("EjecutarSQL: " + code + " " + string.Join(", ", (object[])dataOut));

            client.ActualizarSalidas("KNmFaLiq");
            // After Dispose, any call on client throws a COMException.
            client.Dispose();
            return 0;
        }
    }
}
