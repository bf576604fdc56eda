using System;
using KNmIcaudBD;

namespace Ejemplo
{
    /// <summary>
    /// Drives KNmIcaud as a COM caller would. Run as: dotnet run --project example -- HOST PORT USER
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Prints nested arrays recursively, so { "a", { 1 } } shows as "{a, {1}}". Values that are
        /// not arrays go through Convert.ToString, so null prints as an empty string.
        /// </summary>
        private static string Texto(object valor)
        {
            object[] arreglo = valor as object[];
            if (arreglo == null) { return Convert.ToString(valor); }
            return "{" + string.Join(", ", Array.ConvertAll(arreglo, Texto)) + "}";
        }

        public static void Main(string[] args)
        {
            using (KNmIcaud servidor = new KNmIcaud())
            {
                servidor.Set_Appserver(args[0], args[1]);
                object salida;
                string error;
                // A result of 1 means the login was refused, and error then holds the server's
                // reason. The calls below are only made after a login succeeds.
                int login = servidor.ProgramLogin(new object[] { args[2] }, out salida, out error);
                Console.WriteLine("ProgramLogin: " + login + " " + Texto(salida));
                if (login == 1)
                {
                    Console.WriteLine(error);
                    return;
                }

                int cantidad = servidor.Generic(new object[] { "uno", "dos" }, out salida);
                Console.WriteLine("Generic: " + cantidad + " " + Texto(salida));

                Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());

                int errores;
                object owner = null;
                servidor.AS_ApplyUpdates("clientes", new object[] { "1", "ana" }, 0, out errores, ref owner);
                int registros;
                // The tests show that any Params value is accepted here and comes back as an empty
                // string.
                object parametros = DBNull.Value;
                object leidos = servidor.AS_GetRecords("clientes", -1, out registros, 0, "", ref parametros, ref owner);
                Console.WriteLine("AS_GetRecords: " + registros + " " + Texto(leidos));

                cantidad = servidor.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM GN_EMPRE" }, out salida, out error);
                Console.WriteLine("EjecutarSQL: " + cantidad + " " + Texto(salida) + " " + error);
            }
        }
    }
}
