using System;
using System.Text;
using Xunit;

namespace AppServerClient.Tests
{
    [Collection("Servidor")]
    public class MidasTests
    {
        private readonly ServidorFixture servidor;

        public MidasTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
        }

        /// <summary>
        /// Casts straight to byte[], so it is used only on calls expected to return a package, not
        /// DBNull.
        /// </summary>
        private static string Texto(object paquete)
        {
            return Encoding.UTF8.GetString((byte[])paquete);
        }

        private static object Registros(JallaRo jallaRo, string proveedor, int cuantos, ref object parametros, out int registros)
        {
            object ownerData = null;
            return jallaRo.AS_GetRecords(proveedor, cuantos, out registros, 0, null, ref parametros, ref ownerData);
        }

        [Fact]
        public void Lectura_PorProveedor()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                object ownerData = null;
                Assert.Equal("EMPLEADOS,CENTROS", jallaRo.AS_GetProviderNames());

                int registros;
                object parametros = DBNull.Value;
                // Count 1 keeps only the first key in ordinal order. Company 01 has a single
                // centre, 100.
                Assert.Equal("100|Centro 100\n", Texto(Registros(jallaRo, "CENTROS", 1, ref parametros, out registros)));
                Assert.Equal(1, registros);
                // After the call the ref parameters are expected to come back from JallaRo as "".
                Assert.Equal("", parametros);
                // DBNull llego como [""]: comando "" y un parametro ""
                Assert.Equal("|\n", Texto(jallaRo.AS_GetParams("CENTROS", ref ownerData)));

                // AS_RowRequest uses only the key before the first '|' of the first line of Row,
                // and the other fields are ignored.
                Assert.Equal("79123456|Ana Rojas\n", Texto(jallaRo.AS_RowRequest("EMPLEADOS", Encoding.UTF8.GetBytes("79123456|\n"), 0, ref ownerData)));
                // Keys with no record, like 999, are left out of the answer.
                Assert.Equal("100|Centro 100\n", Texto(jallaRo.AS_DataRequest("CENTROS", new object[] { "100", "999" })));
            }
        }

        [Fact]
        public void Escritura_PorProveedor()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                object ownerData = null;
                int errores;
                object delta = Encoding.UTF8.GetBytes("+|W1|Uno\n+|W2|Dos\n-|W2\n");
                Assert.Equal(DBNull.Value, jallaRo.AS_ApplyUpdates("EMPLEADOS", delta, -1, out errores, ref ownerData));
                Assert.Equal(0, errores);
                Assert.Equal("W1|Uno\n", Texto(jallaRo.AS_DataRequest("EMPLEADOS", new object[] { "W1", "W2" })));

                // Removing a key that does not exist fails, so the failing line comes back as the
                // package and ErrorCount is 1.
                Assert.Equal("-|W9\n", Texto(jallaRo.AS_ApplyUpdates("EMPLEADOS", Encoding.UTF8.GetBytes("-|W9\n"), -1, out errores, ref ownerData)));
                Assert.Equal(1, errores);

                object parametros = "2026";
                jallaRo.AS_Execute("EMPLEADOS", "CIERRE", ref parametros, ref ownerData);
                Assert.Equal("CIERRE|2026\n", Texto(jallaRo.AS_GetParams("EMPLEADOS", ref ownerData)));
            }
        }

        [Fact]
        public void AsignaEmpresa_CambiaLosRegistrosDeLaSesion()
        {
            using (JallaRo jallaRo = servidor.Conectar())
            {
                // Switches the session's company to 02, whose EMPLEADOS hold only its one seeded
                // employee, so rows other tests wrote to company 01 do not show.
                jallaRo.AsignaEmpresa(new object[] { "02" });
                int registros;
                // Even an object array of parameters is expected to come back as "" after the
                // call.
                object parametros = new object[] { "02" };
                Assert.Equal("52987654|Luis Vega\n", Texto(Registros(jallaRo, "EMPLEADOS", -1, ref parametros, out registros)));
                Assert.Equal("", parametros);
            }
        }
    }
}
