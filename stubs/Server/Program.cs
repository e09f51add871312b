// Starts the replacement of the app's back end; see Servidor.
using System;
using Microsoft.Extensions.Hosting;
using torreTo.Server;

var app = Servidor.Crear(args);
app.Start();
Console.WriteLine("Time Beagle back end on " + string.Join(", ", app.Urls));
app.WaitForShutdown();
