// Stand-in: the application server's tables, kept in memory and shared by all sessions.
using System.Collections.Generic;
using System.Linq;

namespace AppServer
{
    public class Programa
    {
        public string Codigo, Nombre, Opciones, Path, VentanasMultiples, Estado, Tipo;
        public bool Diafes = true;
        public int Consecutivo;
    }

    public class Usuario
    {
        public string Cedula, Login, Nombre, Clave, Estado, Tipo, CentroCosto, Empresa;
        public int Intentos;
    }

    public class Empresa
    {
        public string Codigo, Descripcion, TipoIde, NumIde, Direccion, Estado;
    }

    public static class Tablas
    {
        public static readonly object Candado = new object();

        public static readonly List<Programa> Programas = new List<Programa>
        {
            new Programa { Codigo = "CAXGEN", Nombre = "Caja general", Opciones = "CONSULTA,CAJA", Path = "/opt/programas/caxgen", VentanasMultiples = "S", Estado = "A", Tipo = "C" },
            new Programa { Codigo = "SISV", Nombre = "Sistema de ventas", Opciones = "CONSULTA,VENTAS", Path = "/opt/programas/sisv", VentanasMultiples = "N", Estado = "A", Tipo = "V" },
        };

        public static readonly List<Usuario> Usuarios = new List<Usuario>
        {
            new Usuario { Cedula = "79123456", Login = "ana", Nombre = "Ana Rojas", Clave = "ana123", Estado = "A", Tipo = "ADM", CentroCosto = "100", Empresa = "01" },
            new Usuario { Cedula = "52987654", Login = "luis", Nombre = "Luis Vega", Clave = "luis456", Estado = "A", Tipo = "CAJ", CentroCosto = "200", Empresa = "02" },
        };

        public static readonly List<Empresa> Empresas = new List<Empresa>
        {
            new Empresa { Codigo = "01", Descripcion = "Comercial Andina", TipoIde = "NIT", NumIde = "900100200", Direccion = "Calle 10 # 5-20", Estado = "A" },
            new Empresa { Codigo = "02", Descripcion = "Servicios del Valle", TipoIde = "NIT", NumIde = "800300400", Direccion = "Carrera 7 # 12-30", Estado = "A" },
        };

        /// <summary>Mensajes de GenerarRMT; su numero es la posicion mas uno.</summary>
        public static readonly List<object[]> Mensajes = new List<object[]>();

        /// <summary>Proveedores Midas por empresa: nombre -> llave -> campos tras la llave.</summary>
        public static readonly Dictionary<string, Dictionary<string, SortedDictionary<string, string>>> Proveedores =
            Empresas.ToDictionary(e => e.Codigo, e => new Dictionary<string, SortedDictionary<string, string>>
            {
                { "EMPLEADOS", new SortedDictionary<string, string>(Usuarios.Where(u => u.Empresa == e.Codigo).ToDictionary(u => u.Cedula, u => u.Nombre), System.StringComparer.Ordinal) },
                { "CENTROS", new SortedDictionary<string, string>(Usuarios.Where(u => u.Empresa == e.Codigo).ToDictionary(u => u.CentroCosto, u => "Centro " + u.CentroCosto), System.StringComparer.Ordinal) },
            });

        public static Programa BuscarPrograma(string codigo)
        {
            return Programas.FirstOrDefault(p => p.Codigo == codigo);
        }
    }
}
