// Ejemplo: la parte de un cliente COM (Delphi) de KGnCword.
// Uso: KGnCwordClient.exe servidor puerto usuario clave [valores...]
using System;
using System.Linq;
using KGnCwordBD;

namespace KGnCwordClient
{
    class Program
    {
        /// <summary>
        /// Needs at least four arguments: server, port, user and password; any further arguments
        /// become the values sent to both Generic and EjecutarSQL.
        /// </summary>
        static int Main(string[] args)
        {
            KGnCword kactus = new KGnCword();
            kactus.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            // A result of 1 means the login failed, so the error text is printed and the process
            // exits with 1 before any other call.
            if (kactus.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            Console.WriteLine("Fecha del servidor: " + kactus.BuscarFechaServidor());

            // These are the arguments after the fourth, as objects; with no extra arguments the
            // array is empty.
            object[] valores = args.Skip(4).ToArray<object>();
            int cantidad = kactus.Generic(valores, out datos);
            Console.WriteLine("Generic: " + cantidad + " {" + string.Join(", ", (object[])datos) + "}");
            int resultado = kactus.EjecutarSQL(valores, out datos, out error);
            Console.WriteLine("EjecutarSQL: " + resultado + " {" + string.Join(", ", (object[])datos) + "} " + error);
            kactus.Dispose();
            return 0;
        }
    }
}
