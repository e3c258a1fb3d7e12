using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using AppServer;
using AppServerClient;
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
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Host = ServicioAppServer.Abrir(Puerto);
        }

        /// <summary>Cierra el host y abre otro en el mismo puerto: las sesiones abiertas se pierden.</summary>
        public void Reiniciar()
        {
            Host.Close();
            Host = ServicioAppServer.Abrir(Puerto);
        }

        /// <summary>Un JallaRo conectado y con login en el programa dado.</summary>
        public JallaRo Conectar(string programa = "CAXGEN")
        {
            JallaRo jallaRo = new JallaRo();
            jallaRo.Set_Appserver("127.0.0.1:" + Puerto, "AppServer");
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
