// Stand-in for the application server: runs no procedures or SQL, answers every call
// from its input and the in-memory tables of Tablas.cs. One object per session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using AppServerClient.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServicioAppServer : IAppServerService
    {
        private static int conexiones;
        private Usuario usuario;
        private string empresa;
        // Texto de comando y parametros por proveedor, de AS_Execute y AS_GetRecords.
        private readonly Dictionary<string, object[]> comandos = new Dictionary<string, object[]>();

        public static ServiceHost Abrir(int puerto)
        {
            ServiceHost host = new ServiceHost(typeof(ServicioAppServer));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + puerto + "/AppServer");
            host.Open();
            return host;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            lock (Tablas.Candado)
            {
                Programa p = Tablas.BuscarPrograma(Convert.ToString(pDataIN[0]));
                Usuario u = Tablas.Usuarios.FirstOrDefault(x => x.Login == Convert.ToString(pDataIN[1]));
                if (p == null)
                    pStError = "El programa " + pDataIN[0] + " no existe";
                else if (u == null)
                    pStError = "El usuario " + pDataIN[1] + " no existe";
                else if (u.Clave != Convert.ToString(pDataIN[2]))
                {
                    u.Intentos++;
                    pStError = "Clave incorrecta para el usuario " + u.Login;
                }
                else
                {
                    Empresa e = Tablas.Empresas.First(x => x.Codigo == u.Empresa);
                    if (usuario == null)
                        conexiones++;
                    usuario = u;
                    empresa = u.Empresa;
                    DateTime ahora = DateTime.Now;
                    pDataOUT = new object[]
                    {
                        p.Codigo, u.Cedula, u.Nombre, u.Clave, u.Estado, u.Tipo, u.CentroCosto,
                        p.Nombre, p.Opciones, p.Path, p.VentanasMultiples, p.Estado, p.Tipo,
                        e.Codigo, e.Descripcion, e.TipoIde, e.NumIde, e.Direccion, e.Estado,
                        p.Consecutivo, u.Cedula, "", u.Nombre, Environment.MachineName, u.Login,
                        ahora.ToString("yyyy-MM-dd"), ahora.ToString("HH:mm:ss"), p.Diafes,
                        conexiones, Tablas.Programas.Count, 0, u.Intentos
                    };
                    pStError = "";
                    return 0;
                }
                return 1;
            }
        }

        private void ValidarSesion()
        {
            if (usuario == null)
                throw new FaultException("La sesion no ha iniciado: llame ProgramLogin primero");
        }

        private static Programa ProgramaExistente(string codigo)
        {
            Programa p = Tablas.BuscarPrograma(codigo);
            if (p == null)
                throw new FaultException("El programa " + codigo + " no existe");
            return p;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            ValidarSesion();
            pDataOUT = pDataIN.Skip(1).ToArray();
            return string.IsNullOrEmpty(Convert.ToString(pDataIN[0])) ? 1 : 0;
        }

        public DateTime BuscarFechaServidor()
        {
            ValidarSesion();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ValidarSesion();
            lock (Tablas.Candado)
                ProgramaExistente(pStCodProg).Diafes = false;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ValidarSesion();
            pDataOUT = new object[] { ProgramaExistente(Convert.ToString(pArrPrograma[0])).Path };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ValidarSesion();
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[4])) || string.IsNullOrEmpty(Convert.ToString(pDataIN[5])))
                return -1;
            lock (Tablas.Candado)
            {
                Tablas.Mensajes.Add(pDataIN);
                return Tablas.Mensajes.Count;
            }
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            ValidarSesion();
            string codigo = Convert.ToString(pDataIN[0]);
            if (!Tablas.Proveedores.ContainsKey(codigo))
                throw new FaultException("La empresa " + codigo + " no existe");
            empresa = codigo;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            ValidarSesion();
            pDataOUT = new object[0];
            pStError = "";
            lock (Tablas.Candado)
            {
                Programa p = Tablas.BuscarPrograma(Convert.ToString(pDataIN[0]));
                string operacion = Convert.ToString(pDataIN[1]);
                if (p == null)
                    pStError = "El programa " + pDataIN[0] + " no existe en rmt_trans";
                else if (operacion == "C")
                    pDataOUT = new object[] { p.Consecutivo + 1 };
                else if (operacion == "I")
                    pDataOUT = new object[] { ++p.Consecutivo };
                else if (operacion == "D")
                    pDataOUT = new object[] { --p.Consecutivo };
                else if (operacion == "A")
                    pDataOUT = new object[] { p.Consecutivo };
                else
                    pStError = "Operacion " + operacion + " no valida: use C, I, D o A";
            }
            return pStError == "" ? 0 : 1;
        }

        #region Proveedores Midas

        private SortedDictionary<string, string> Tabla(string proveedor)
        {
            ValidarSesion();
            SortedDictionary<string, string> tabla;
            if (proveedor == null || !Tablas.Proveedores[empresa].TryGetValue(proveedor, out tabla))
                throw new FaultException("El proveedor " + proveedor + " no existe");
            return tabla;
        }

        private static string[] Lineas(object paquete)
        {
            return Encoding.UTF8.GetString((byte[])paquete).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static byte[] Paquete(IEnumerable<string> lineas)
        {
            return Encoding.UTF8.GetBytes(string.Concat(lineas.Select(l => l + "\n")));
        }

        private static byte[] Registros(IEnumerable<KeyValuePair<string, string>> registros)
        {
            return Paquete(registros.Select(r => r.Key + "|" + r.Value));
        }

        private static string Texto(object valor)
        {
            byte[] bytes = valor as byte[];
            return bytes != null ? Encoding.UTF8.GetString(bytes) : Convert.ToString(valor, System.Globalization.CultureInfo.InvariantCulture);
        }

        public object AS_GetProviderNames()
        {
            ValidarSesion();
            return string.Join(",", Tablas.Proveedores[empresa].Keys);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            SortedDictionary<string, string> tabla = Tabla(ProviderName);
            List<string> fallidas = new List<string>();
            lock (Tablas.Candado)
            {
                foreach (string linea in Lineas(Delta))
                {
                    string[] campos = linea.Split(new[] { '|' }, 3);
                    if (campos.Length >= 2 && campos[1] != "" && campos[0] == "+")
                        tabla[campos[1]] = campos.Length == 3 ? campos[2] : "";
                    else if (!(campos.Length == 2 && campos[0] == "-" && tabla.Remove(campos[1])))
                        fallidas.Add(linea);
                }
            }
            ErrorCount = fallidas.Count;
            return fallidas.Count == 0 ? null : Paquete(fallidas);
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            SortedDictionary<string, string> tabla = Tabla(ProviderName);
            comandos[ProviderName] = new object[] { CommandText }.Concat(Params ?? new object[0]).ToArray();
            lock (Tablas.Candado)
            {
                List<KeyValuePair<string, string>> registros = tabla.Take(Count < 0 ? tabla.Count : Count).ToList();
                RecsOut = registros.Count;
                return Registros(registros);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            SortedDictionary<string, string> tabla = Tabla(ProviderName);
            string llave = Lineas(Row).First().Split('|')[0];
            lock (Tablas.Candado)
                return Registros(tabla.Where(r => r.Key == llave));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            SortedDictionary<string, string> tabla = Tabla(ProviderName);
            lock (Tablas.Candado)
                return Registros(tabla.Where(r => Data.Any(d => Texto(d) == r.Key)));
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Tabla(ProviderName);
            comandos[ProviderName] = new object[] { CommandText, Params };
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Tabla(ProviderName);
            object[] comando;
            if (!comandos.TryGetValue(ProviderName, out comando))
                return Paquete(new string[0]);
            return Paquete(new[] { string.Join("|", comando.Select(Texto)) });
        }

        #endregion
    }
}
