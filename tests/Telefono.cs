// Test helper: a phone with an empty local database (HOME in a new folder, the app's cached
// database dropped), driven through MainActivity and the text screen's commands, against a fresh
// back end started in-process on a free loopback port.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using torreTo.Droid;
using torreTo.Droid.JSON;
using torreTo.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torreTo.Tests
{
    public sealed class Telefono : IDisposable
    {
        readonly SynchronizationContext contextoPrueba = SynchronizationContext.Current;

        public Telefono()
        {
            Carpeta = Directory.CreateTempSubdirectory("telefono").FullName;
            Environment.SetEnvironmentVariable("HOME", Carpeta);
            Environment.SetEnvironmentVariable("GEO_FIX", null);
            typeof(App).GetField("database", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

            Servidor = torreTo.Server.Servidor.Crear(new[] { "--urls", "http://127.0.0.1:0", "--fotos", Path.Combine(Carpeta, "fotos") });
            Servidor.Use((contexto, siguiente) =>
            {
                Direcciones.Enqueue(contexto.Request.Path + contexto.Request.QueryString);
                return siguiente();
            });
            Servidor.StartAsync().Wait();
            string url = Servidor.Urls.First() + "/";
            Constants.Api_Host = url;
            Constants.API_FotoPerfil = url + "torreTo/photos/";
            Constants.API_RegistraFoto = url + "torreTo/registraperfilUserXX.php?";
        }

        public string Carpeta { get; }

        public WebApplication Servidor { get; }

        /// <summary>The address of each request the back end got, as a server's log keeps it.</summary>
        public ConcurrentQueue<string> Direcciones { get; } = new ConcurrentQueue<string>();

        /// <summary>The back end's state.</summary>
        public Estado Estado => Servidor.Services.GetRequiredService<Estado>();

        /// <summary>Starts MainActivity as Android does, then runs the screen over the commands.</summary>
        public string Lanzar(params string[] comandos)
        {
            new Instrumentation().CallActivityOnCreate(new MainActivity(), null);
            return Ejecutar(comandos);
        }

        /// <summary>Launches the app and logs in for the first time, agreeing to the disclaimer.</summary>
        public string Entrar(string usuario, string clave, params string[] despues) =>
            Lanzar(new[] { "type UserIDEntry " + usuario, "type PasswordEntry " + clave, "tap btnLogin", "tap btnAgree" }.Concat(despues).ToArray());

        /// <summary>Runs the screen over the commands (one a line, as typed); returns what it printed.</summary>
        public string Ejecutar(params string[] comandos) => Correr(new StringReader(string.Join("\n", comandos)));

        /// <summary>Leaves the phone alone for a while, its main thread running meanwhile.</summary>
        public void Esperar(int milisegundos) => Correr(new Pausa(milisegundos));

        string Correr(TextReader entrada)
        {
            try
            {
                return Looper.Run(entrada);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(contextoPrueba);
            }
        }

        /// <summary>What the last command printed: its alerts, then the screen.</summary>
        public static string Ultimo(string salida) => salida.Substring(salida.LastIndexOf("> "));

        /// <summary>Input that nobody types for a while, then ends.</summary>
        sealed class Pausa : TextReader
        {
            readonly int milisegundos;

            public Pausa(int milisegundos) => this.milisegundos = milisegundos;

            public override string ReadLine()
            {
                Thread.Sleep(milisegundos);
                return null;
            }
        }

        public void Dispose()
        {
            Servidor.DisposeAsync().AsTask().Wait();
            Directory.Delete(Carpeta, true);
        }
    }
}
