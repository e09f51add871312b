/*
 * Checks background tracking: once a checked-in user relaunches the app, positions taken from the
 * GEO_FIX variable reach the back end and the local track table, and after a check-out no more
 * arrive.
 */
using System;
using System.Linq;
using torreTo.Droid;
using torreTo.Droid.JSON;
using Xunit;

namespace torreTo.Tests
{
    public class RastreoTests
    {
        [Fact]
        public void WhileCheckedInPositionsReachTheServerAndTheyStopAfterACheckOut()
        {
            // The interval is a shared static, so it is restored in finally for the tests that
            // follow.
            int intervalo = Constants.milisegundosSegundoPlano;
            try
            {
                using (var telefono = new Telefono())
                {
                    Environment.SetEnvironmentVariable("GEO_FIX", "40.5,-3.25");
                    telefono.Entrar("ana", "ana2026", "tap btnCheckIn");
                    // No position is sent or stored before the relaunch below.
                    Assert.Empty(telefono.Estado.posiciones);
                    Assert.Empty(App.Database.GetTrackPorFecha().Result);

                    Constants.milisegundosSegundoPlano = 200;
                    telefono.Lanzar();
                    // Polls for up to 50 waits of 200 ms, about 10 seconds, stopping at the first
                    // position.
                    for (int i = 0; i < 50 && telefono.Estado.posiciones.Count == 0; i++)
                        telefono.Esperar(200);
                    var posicion = telefono.Estado.posiciones.First();
                    Assert.Equal(("ana", "40.5", "-3.25"), (posicion.user_id, posicion.latitud, posicion.longitud));
                    var track = App.Database.GetTrackPorFecha().Result.Single();
                    Assert.Equal(("ana", "Ana Lopez", "40.5", "-3.25"), (track.user_id, track.user_name, track.latitud, track.longitud));

                    telefono.Ejecutar("type PasswordEntry ana2026", "tap btnLogin", "tap btnCheckOut");
                    // The first wait lets sends already under way finish; the count must then hold
                    // over 1500 ms, several 200 ms intervals.
                    telefono.Esperar(1000);
                    int enviadas = telefono.Estado.posiciones.Count;
                    telefono.Esperar(1500);
                    Assert.Equal(enviadas, telefono.Estado.posiciones.Count);
                }
            }
            finally
            {
                Constants.milisegundosSegundoPlano = intervalo;
            }
        }
    }
}
