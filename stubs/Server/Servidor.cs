// Replacement of the app's PHP back end (src/JSON/Constants.cs names its endpoints): an ASP.NET Core
// minimal API under /torreTo/, its parameters in the query string or the form body as JSONManager
// sends them. Every JSON field is a string: no time is "0" and no memo "".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace torreTo.Server
{
    public static class Servidor
    {
        static readonly Dictionary<string, string> nombresMovimiento = new Dictionary<string, string>
        {
            ["1"] = "Check-In",
            ["2"] = "Check-Out",
            ["3"] = "PTO",
            ["5"] = "Night Shift Check-Out",
            ["8"] = "2nd Shift Check-In",
            ["9"] = "2nd Shift Check-Out",
        };

        /// <summary>
        /// The server on http://127.0.0.1:5080 unless --urls says otherwise; --fotos names the folder
        /// for uploaded photos (default: photos beside the server). Its state is a service: Estado.
        /// </summary>
        public static WebApplication Crear(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            string fotos = builder.Configuration["fotos"] ?? Path.Combine(AppContext.BaseDirectory, "photos");
            var estado = Estado.Leer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(estado);

            var app = builder.Build();
            var api = app.MapGroup("/torreTo");
            // A parameter is read from the query string, else from a form body (the passwords).
            void Mapear(string ruta, Func<Func<string, string>, object> respuesta) =>
                api.MapMethods("/" + ruta, new[] { "GET", "POST" }, async (HttpRequest req) =>
                {
                    var cuerpo = req.HasFormContentType ? await req.ReadFormAsync() : null;
                    lock (estado)
                        return respuesta(clave => req.Query.ContainsKey(clave) || cuerpo == null ? req.Query[clave].ToString() : cuerpo[clave].ToString());
                });

            Mapear("bd_userA.php", q =>
            {
                var u = estado.Usuario(q("user_name"));
                return u != null && u.password == q("user_password") ? new[] { Login(u) } : new object[0];
            });

            Mapear("actualizapss.php", q =>
            {
                var u = estado.Usuario(q("user_name"));
                if (u == null)
                    return new object[0];
                u.password = q("user_password");
                return new[] { Login(u) };
            });

            Mapear("informsCPV3JSON.php", q => Horas(estado, q("user_id")));

            Mapear("informsCPV3JSONEdificios.php", q => estado.empresa.nombre != q("empresa") ? new object[0] :
                estado.edificios.Select(e =>
                {
                    var empleados = estado.Empleados(q("empresa"), e.edificio).ToList();
                    int dentro = empleados.Count(u => estado.UltimoDeHoy(u)?.mov is "1" or "8");
                    return new { e.edificio, e.direccion, empleados = empleados.Count.ToString(), empleadosCheck = dentro.ToString() };
                }).ToArray());

            Mapear("informsCPV3JSONEmpleados.php", q => estado.Empleados(q("empresa"), q("edificio"))
                .Select(u => (u, m: estado.UltimoDeHoy(u)))
                .Where(x => x.m != null)
                .Select(x => new { x.u.nombre, apellido = x.u.lastname, hora = Hora(x.m), location = x.m.latitud + "," + x.m.longitud })
                .ToArray());

            Mapear("informsJSONEmpleadosIni.php", q => estado.Empleados(q("empresa"))
                .Select(u => new { id = u.user_id, apellido = u.lastname, u.nombre }).ToArray());

            Mapear("informsJSONEmpleadosDatos.php", q =>
            {
                var u = estado.Usuario(q("empleado"));
                if (u == null)
                    return new object[0];
                string edificio = estado.edificios.FirstOrDefault(e => e.edificio == u.edificio)?.direccion ?? "";
                return new[] { new { id = u.user_id, apellido = u.lastname, u.nombre, u.activo, u.ingreso, edificio, u.foto } };
            });

            Mapear("informsCPV3JSONEmpleador.php", q =>
            {
                var u = estado.Usuario(q("user_name"));
                if (u == null || u.rol != "2")
                    return new object[0];
                return new[]
                {
                    new
                    {
                        u.user_id, u.nombre, u.lastname, numEdificios = estado.edificios.Count.ToString(), u.empresa,
                        numEmpleados = estado.Empleados(u.empresa).Count().ToString(), estado.empresa.balance, estado.empresa.dueDate,
                    }
                };
            });

            Mapear("insertregA.php", q =>
            {
                if (estado.Usuario(q("user_name")) == null)
                    return "Unknown user";
                var m = new Movimiento { user_id = q("user_name"), fecha = DateTime.Now, mov = q("mov"), latitud = q("latitud"), longitud = q("longitud"), memo = q("memo") };
                estado.movimientos.Add(m);
                return (nombresMovimiento.TryGetValue(m.mov, out string nombre) ? nombre : "Punch " + m.mov) + " registered at " + Hora(m);
            });

            Mapear("insertregC.php", q =>
            {
                if (estado.Usuario(q("user_name")) == null)
                    return "Unknown user";
                var p = new Posicion { user_id = q("user_name"), fecha = DateTime.Now, latitud = q("latitud"), longitud = q("longitud") };
                estado.posiciones.Add(p);
                return "Position registered at " + p.fecha.ToString("HH:mm");
            });

            api.MapPost("/registraperfilUserXX.php", async (HttpRequest req) =>
            {
                var u = estado.Usuario(req.Query["user"].ToString());
                var archivo = (await req.ReadFormAsync()).Files.GetFile("file");
                if (u == null || archivo == null)
                    return Results.BadRequest();
                // The app sends the picture's whole path as its file name.
                string nombre = archivo.FileName.Split('/', '\\').Last();
                Directory.CreateDirectory(fotos);
                using (var destino = File.Create(Path.Combine(fotos, nombre)))
                    await archivo.CopyToAsync(destino);
                lock (estado)
                    u.foto = nombre;
                return Results.Ok();
            });

            api.MapGet("/photos/{nombre}", (string nombre) =>
            {
                string ruta = Path.Combine(fotos, Path.GetFileName(nombre));
                if (!File.Exists(ruta))
                    return Results.NotFound();
                return Results.File(ruta, new FileExtensionContentTypeProvider().TryGetContentType(ruta, out string tipo) ? tipo : "application/octet-stream");
            });

            return app;
        }

        static object Login(Usuario u) => new { u.user_id, u.nombre, u.lastname, u.direccion, u.empresa, u.rol, u.foto };

        static string Hora(Movimiento m) => m == null ? "0" : m.fecha.ToString("HH:mm");

        /// <summary>
        /// The 16 most recent days with punches, oldest first. A night-shift check-out (5) belongs to
        /// the day before, whose first shift it closes: that day ends at "23:59" and OT is its time.
        /// </summary>
        static object[] Horas(Estado estado, string user_id)
        {
            var propios = estado.movimientos.Where(m => m.user_id == user_id).OrderBy(m => m.fecha).ToList();
            Movimiento Primero(DateTime dia, string mov) => propios.FirstOrDefault(m => m.fecha.Date == dia && m.mov == mov);

            var dias = propios.Where(m => m.mov != "5").Select(m => m.fecha.Date).Distinct().OrderByDescending(d => d).Take(16).Reverse();
            return dias.Select(dia =>
            {
                Movimiento salida = Primero(dia, "2"), nocturna = Primero(dia.AddDays(1), "5"), salida2 = Primero(dia, "9");
                return (object)new
                {
                    fecha = dia.ToString("yyyy-MM-dd"),
                    hora = Hora(Primero(dia, "1")),
                    horaSalida = salida == null && nocturna != null ? "23:59" : Hora(salida),
                    memo = (salida ?? nocturna)?.memo ?? "",
                    hora2TIN = Hora(Primero(dia, "8")),
                    hora2TOUT = Hora(salida2),
                    memo2T = salida2?.memo ?? "",
                    OT = Hora(nocturna),
                };
            }).ToArray();
        }
    }
}
