// Replacement of the back end's database: read at start from seed.json, then kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace torreTo.Server
{
    public class Empresa
    {
        public string nombre { get; set; }
        public string balance { get; set; }
        public string dueDate { get; set; }
    }

    public class Edificio
    {
        public string edificio { get; set; }
        public string direccion { get; set; }
    }

    public class Usuario
    {
        public string user_id { get; set; }
        public string password { get; set; }
        public string nombre { get; set; }
        public string lastname { get; set; }
        public string direccion { get; set; }
        public string empresa { get; set; }
        public string rol { get; set; }
        public string foto { get; set; }
        public string activo { get; set; }
        public string ingreso { get; set; }
        public string edificio { get; set; }
    }

    /// <summary>A punch: mov is the app's flag (1 check-in, 2 check-out, 3 PTO, 5 night-shift
    /// check-out, 8 and 9 the second shift).</summary>
    public class Movimiento
    {
        public string user_id { get; set; }
        public DateTime fecha { get; set; }
        public string mov { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
        public string memo { get; set; } = "";
    }

    /// <summary>A position sent in the background.</summary>
    public class Posicion
    {
        public string user_id { get; set; }
        public DateTime fecha { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
    }

    public class Estado
    {
        public Empresa empresa { get; set; }
        public List<Edificio> edificios { get; set; }
        public List<Usuario> usuarios { get; set; }
        public List<Movimiento> movimientos { get; set; }
        public List<Posicion> posiciones { get; set; } = new List<Posicion>();

        public static Estado Leer(string ruta) => JsonSerializer.Deserialize<Estado>(File.ReadAllText(ruta));

        public Usuario Usuario(string user_id) => usuarios.FirstOrDefault(u => u.user_id == user_id);

        /// <summary>The employees (rol "1") of the company, of one building when it is given.</summary>
        public IEnumerable<Usuario> Empleados(string empresa, string edificio = null) =>
            usuarios.Where(u => u.rol == "1" && u.empresa == empresa && (edificio == null || u.edificio == edificio));

        public Movimiento UltimoDeHoy(Usuario usuario) =>
            movimientos.Where(m => m.user_id == usuario.user_id && m.fecha.Date == DateTime.Today).OrderBy(m => m.fecha).LastOrDefault();
    }
}
