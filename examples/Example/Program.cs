// Hace la parte del cliente COM: crea JallaRo, entra a un programa, lee y escribe por un proveedor.
// Uso: Example.exe host:puerto servicio programa usuario clave
using System;
using System.Text;
using AppServerClient;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Disposed in the finally block, so the channel opened by Set_Appserver is closed on
            // the early return after a failed login, on the normal return and when a call throws.
            JallaRo jallaRo = new JallaRo();
            try
            {
                // This connects at once. The tests expect a SocketException here when nothing
                // listens on host:puerto, before any login.
                jallaRo.Set_Appserver(args[0], args[1]);
                object datos;
                string error;
                // A result of 1 means the login failed and error holds the server's text. The
                // tests expect later calls on a session without a good login to fail with a
                // COMException.
                if (jallaRo.ProgramLogin(new object[] { args[2], args[3], args[4] }, out datos, out error) == 1)
                {
                    Console.WriteLine(error);
                    return 1;
                }
                object[] login = (object[])datos;
                Console.WriteLine("Usuario: " + login[2] + ", empresa por defecto: " + login[13] + " " + login[14]);
                Console.WriteLine("Fecha del servidor: " + jallaRo.BuscarFechaServidor());

                object consecutivo;
                jallaRo.EjecutarSQL(new object[] { args[2], "I" }, out consecutivo, out error);
                Console.WriteLine("Siguiente numero de rmt_trans: " + ((object[])consecutivo)[0]);

                byte[] delta = Encoding.UTF8.GetBytes("+|E001|Ejemplo uno\n+|E002|Ejemplo dos\n");
                int errores;
                object ownerData = null;
                jallaRo.AS_ApplyUpdates("EMPLEADOS", delta, -1, out errores, ref ownerData);

                int registros;
                object parametros = DBNull.Value;
                object paquete = jallaRo.AS_GetRecords("EMPLEADOS", -1, out registros, 0, "", ref parametros, ref ownerData);
                Console.WriteLine(registros + " registros en EMPLEADOS:");
                Console.Write(Encoding.UTF8.GetString((byte[])paquete));
                return 0;
            }
            finally
            {
                jallaRo.Dispose();
            }
        }
    }
}
