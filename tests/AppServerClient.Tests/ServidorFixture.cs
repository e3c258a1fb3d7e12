using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using AppServer;
using Xunit;

namespace AppServerClient.Tests
{
    /// <summary>El servidor de prueba en este proceso, en un puerto libre, compartido por las pruebas.</summary>
    public class ServidorFixture : IDisposable
    {
        public readonly int Puerto;
        public ServiceHost Host;

        public ServidorFixture()
        {
            Puerto = PuertoLibre();
            Host = ServicioAppServer.Abrir(Puerto);
        }

        public static int PuertoLibre()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            return puerto;
        }

        /// <summary>Cierra el host y abre otro en el mismo puerto: las sesiones abiertas se pierden.</summary>
        public void Reiniciar()
        {
            Host.Close();
            Host = ServicioAppServer.Abrir(Puerto);
        }

        /// <summary>Un JallaRo como lo crea un programa cliente, con Set_Appserver hecho.</summary>
        public JallaRo Nuevo()
        {
            // Mono 6.8 pierde una conexion que acepta mientras cierra la sesion anterior, y el
            // cliente espera para siempre: se deja cerrar la sesion de la prueba anterior.
            Thread.Sleep(300);
            JallaRo jallaRo = new JallaRo();
            jallaRo.Set_Appserver("127.0.0.1:" + Puerto, "AppServer");
            return jallaRo;
        }

        /// <summary>Un JallaRo conectado y con login en el programa dado.</summary>
        public JallaRo Conectar(string programa = "CAXGEN")
        {
            JallaRo jallaRo = Nuevo();
            object datos;
            string error;
            Assert.Equal(0, jallaRo.ProgramLogin(new object[] { programa, "ana", "ana123" }, out datos, out error));
            return jallaRo;
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    [CollectionDefinition("Servidor")]
    public class ServidorCollection : ICollectionFixture<ServidorFixture>
    {
    }
}
