using System;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Xunit;

namespace AppServerClient.Tests
{
    /// <summary>
    /// Shares one ServidorFixture with MidasTests, and xUnit runs the tests of one collection one
    /// after another, so no two tests touch the shared server at once.
    /// </summary>
    [Collection("Servidor")]
    public class JallaRoTests
    {
        private readonly ServidorFixture servidor;

        public JallaRoTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void Set_Appserver_ConectaAlHostYPuerto()
        {
            using (JallaRo jallaRo = new JallaRo())
            {
                // A port from PuertoLibre has no listener, so connecting must fail at once. The
                // second step checks that a normal connect and login still work afterwards.
                Assert.ThrowsAny<SocketException>(() => jallaRo.Set_Appserver("127.0.0.1:" + ServidorFixture.PuertoLibre(), "AppServer"));
            }
            servidor.Conectar().Dispose();
        }

        [Fact]
        public void ProgramLogin_DaLos32ValoresOElErrorDelServidor()
        {
            using (JallaRo jallaRo = servidor.Nuevo())
            {
                object datos;
                string error;
                Assert.Equal(1, jallaRo.ProgramLogin(new object[] { "CAXGEN", "ana", "mala" }, out datos, out error));
                Assert.Equal("Clave incorrecta para el usuario ana", error);

                Assert.Equal(0, jallaRo.ProgramLogin(new object[] { "CAXGEN", "ana", "ana123" }, out datos, out error));
                object[] valores = (object[])datos;
                Assert.Equal(32, valores.Length);
                Assert.Equal(new object[] { "CAXGEN", "79123456", "Ana Rojas" }, new[] { valores[0], valores[1], valores[2] });
                Assert.Equal("/opt/programas/caxgen", valores[9]);
                Assert.Equal("01", valores[13]);
            }
        }

        [Fact]
        public void Generic_DevuelveLosParametrosYEnviaDBNullComoVacio()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                object salida;
                // The server echoes every value after the procedure name and answers 0 because the
                // name is not empty.
                Assert.Equal(0, jallaRo.Generic(new object[] { "PR_CALCULA", 7, "x" }, out salida));
                Assert.Equal(new object[] { 7, "x" }, (object[])salida);
                // [""]: procedimiento vacio, que el servidor responde con 1
                Assert.Equal(1, jallaRo.Generic(DBNull.Value, out salida));
                // Skipping the single empty name leaves nothing to echo.
                Assert.Empty((object[])salida);
            }
        }

        [Fact]
        public void BuscarFechaServidor_DaElRelojDelServidor()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                // A ten-second window on each side, since server and test read the same machine
                // clock but the round trip takes time.
                Assert.InRange(jallaRo.BuscarFechaServidor(), DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(10));
            }
        }

        [Fact]
        public void ActualizarSalidas_ColocaDiafesFalso()
        {
            // Conectar("SISV") already logs in. The later ProgramLogin repeats it only to read
            // Diafes, slot 27 of the answer.
            using (JallaRo jallaRo = servidor.Conectar("SISV"))
            {
                // Diafes lives on the shared static Programa, so after this test it stays false
                // for every session until the process ends.
                jallaRo.ActualizarSalidas("SISV");
                object datos;
                string error;
                jallaRo.ProgramLogin(new object[] { "SISV", "ana", "ana123" }, out datos, out error);
                Assert.Equal(false, ((object[])datos)[27]);
            }
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DaElPath()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                object salida;
                jallaRo.BuscarPathProgramaArreglo(new object[] { "SISV" }, "", "", "", out salida);
                Assert.Equal(new object[] { "/opt/programas/sisv" }, (object[])salida);
            }
        }

        [Fact]
        public void GenerarRMT_DaElNumeroOMenosUnoSinAsunto()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                object[] mensaje = { "CAXGEN", "", "", "", "Cierre", "Caja cerrada", "", "", "100", "79123456", "" };
                Assert.True(jallaRo.GenerarRMT(mensaje) > 0);
                mensaje[4] = "";
                Assert.Equal(-1, jallaRo.GenerarRMT(mensaje));
            }
        }

        [Fact]
        public void EjecutarSQL_ManejaElConsecutivoDeRmtTrans()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                object salida;
                string error;
                Assert.Equal(0, jallaRo.EjecutarSQL(new object[] { "SISV", "A" }, out salida, out error));
                // The counter is read, not assumed, because earlier tests in the same process may
                // have moved it.
                int actual = (int)((object[])salida)[0];
                jallaRo.EjecutarSQL(new object[] { "SISV", "C" }, out salida, out error);
                Assert.Equal(actual + 1, ((object[])salida)[0]);
                jallaRo.EjecutarSQL(new object[] { "SISV", "I" }, out salida, out error);
                Assert.Equal(actual + 1, ((object[])salida)[0]);
                jallaRo.EjecutarSQL(new object[] { "SISV", "D" }, out salida, out error);
                Assert.Equal(actual, ((object[])salida)[0]);

                // An unknown operation code returns 1 with the server's message and leaves the
                // counter untouched.
                Assert.Equal(1, jallaRo.EjecutarSQL(new object[] { "SISV", "X" }, out salida, out error));
                Assert.Equal("Operacion X no valida: use C, I, D o A", error);
            }
        }

        [Fact]
        public void LlamadaSinLogin_EsCOMExceptionConElTextoDelFault()
        {
            using (JallaRo jallaRo = servidor.Nuevo())
            {
                // Nuevo skips login, so the server's ValidarSesion fault must surface as a
                // COMException whose Message is exactly the fault text.
                COMException ex = Assert.Throws<COMException>(() => jallaRo.BuscarFechaServidor());
                Assert.Equal("La sesion no ha iniciado: llame ProgramLogin primero", ex.Message);
            }
        }

        [Fact]
        public void SesionPerdida_ReconectaYReintentaOInformaInactividad()
        {
            using (JallaRo reconecta = servidor.Conectar())
            using (JallaRo informa = servidor.Conectar())
            {
                // Reiniciar closes the host and opens a new one on the same port, so both clients
                // hold sessions the new host does not know.
                servidor.Reiniciar();
                int registros;
                object parametros = "";
                object ownerData = null;
                // The server rejects calls from a session without login, so this passes only if
                // JallaRo reopens a logged-in session and retries the read.
                Assert.NotNull(reconecta.AS_GetRecords("EMPLEADOS", -1, out registros, 0, "", ref parametros, ref ownerData));
                Assert.True(registros > 0);
                // On the other lost session the same situation is expected to raise a COMException
                // that mentions inactivity instead.
                COMException ex = Assert.Throws<COMException>(() => informa.BuscarFechaServidor());
                Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            }

            // Un delta que vence cuando el servidor ya lo recibio se informa y no se envia otra vez.
            using (JallaRo escribe = servidor.Conectar())
            {
                ((IContextChannel)typeof(JallaRo).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(escribe)).OperationTimeout = TimeSpan.FromSeconds(0.5);
                ManualResetEvent ocupado = new ManualResetEvent(false);
                Thread servidorLento = new Thread(() => { lock (AppServer.Tablas.Candado) { ocupado.Set(); Thread.Sleep(1000); } });
                servidorLento.Start();
                // Waiting for ocupado makes sure the lock is held before the call is sent.
                ocupado.WaitOne();
                int errores;
                object ownerData = null;
                COMException vencido = Assert.Throws<COMException>(() => escribe.AS_ApplyUpdates("EMPLEADOS", Encoding.UTF8.GetBytes("+|T1|Uno\n"), -1, out errores, ref ownerData));
                Assert.Contains("El tiempo de inactividad ha sido superado", vencido.Message);
                // Joining ensures the lock is released before the next test touches the shared
                // tables.
                servidorLento.Join();
            }
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            JallaRo jallaRo = servidor.Conectar();
            jallaRo.Dispose();
            // Assert.Throws needs the exact type, so a call on the closed channel must come out as
            // COMException, not as some other exception.
            Assert.Throws<COMException>(() => jallaRo.BuscarFechaServidor());
        }
    }
}
