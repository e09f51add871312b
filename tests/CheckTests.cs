/*
 * Checks the employee's Check page and the punches it sends. Each test sets a GPS position through
 * the GEO_FIX variable when it needs one, may seed punches in the app's database, logs in and taps
 * buttons. It then checks three things: the buttons the page offers, the punch the server stored,
 * and the rows the app kept. The offered buttons are expected to follow the punches of today and
 * yesterday, so the tests seed those before logging in.
 */
using System;
using System.Globalization;
using System.Linq;
using torreTo.Droid;
using torreTo.Server;
using Xunit;

namespace torreTo.Tests
{
    public class CheckTests
    {
        // Leaves Check for Hours and comes back, so that Check reads the stored punches again.
        static readonly string[] Volver = { "tap btnCheckHours", "tap btnCancel" };

        /// <summary>
        /// Formats with the invariant culture, so the seeded date keeps day, month and year with
        /// slashes whatever the current culture is: Fecha(-1) gives yesterday in that form.
        /// </summary>
        static string Fecha(int dias) => DateTime.Today.AddDays(dias).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        [Fact]
        public void CheckInThenMemoAndCheckOut()
        {
            using (var telefono = new Telefono())
            {
                // The server is expected to store this pair as the punch's latitude and longitude.
                Environment.SetEnvironmentVariable("GEO_FIX", "40.5,-3.25");
                string check = Telefono.Ultimo(telefono.Entrar("ana", "ana2026"));
                Assert.Contains("label Company: Acme Cleaning\n", check);
                Assert.Contains($"image foto: {torreTo.Droid.JSON.Constants.API_FotoPerfil}ana.jpg\n", check);
                Assert.Contains("label UserName: Ana  Lopez\nlabel UserAddress: 12 Elm St\nbutton btnCheckIn: Check-In\nbutton btnPto: PTO\nbutton btnExit", check);

                string entrada = Telefono.Ultimo(telefono.Ejecutar("tap btnCheckIn"));
                Movimiento punch = telefono.Estado.movimientos.Last();
                // A tuple compares the five fields at once. Only the date part of the punch time
                // is checked, since the minute is known only once the punch is stored.
                Assert.Equal(("ana", "1", "40.5", "-3.25", DateTime.Today), (punch.user_id, punch.mov, punch.latitud, punch.longitud, punch.fecha.Date));
                // The reply's time is taken from the stored punch, in the same HH:mm form the
                // server's reply uses.
                Assert.Contains($"label Respuesta: Check-In registered at {punch.fecha:HH:mm}\nbutton btnExit", entrada);

                string abierta = Telefono.Ultimo(telefono.Ejecutar(Volver));
                Assert.Contains("label UserAddress: 12 Elm St\nbutton btnCheckOut: Check-Out\nbutton btnMemo: Memo\nbutton btnExit", abierta);

                string salida = Telefono.Ultimo(telefono.Ejecutar("tap btnMemo", "type Memo Floors done", "tap btnCheckOut"));
                punch = telefono.Estado.movimientos.Last();
                Assert.Equal(("2", "Floors done"), (punch.mov, punch.memo));
                Assert.Contains("label Respuesta: Check-Out registered at", salida);
                // The app is expected to keep one local row per punch, with the flags in order,
                // and to find exactly one check-out for today.
                Assert.Equal(new[] { "1", "2" }, App.Database.GetMovimientoPorFechaUsuario("ana").Result.Select(m => m.bandera));
                Assert.Single(App.Database.GetCheckOutPorFecha().Result);
            }
        }

        [Fact]
        public void SecondShiftIsOfferedAfterTheCheckOutAndClosedWithItsMemo()
        {
            using (var telefono = new Telefono())
            {
                Environment.SetEnvironmentVariable("GEO_FIX", "40.5,-3.25");
                telefono.Lanzar();
                // Seeding a morning check-in and check-out before login leaves the day's first
                // shift closed, so the page should offer only the second shift's check-in.
                App.Database.RegistraMovimiento("ana", Fecha(0), "08:00", "1", "0", "40.5").Wait();
                App.Database.RegistraMovimiento("ana", Fecha(0), "12:00", "2", "0", "40.5").Wait();

                string cerrada = Telefono.Ultimo(telefono.Entrar("ana", "ana2026"));
                Assert.Contains("label UserAddress: 12 Elm St\nbutton btnCheckIn2T: Check-In 2nd Shift\nbutton btnExit", cerrada);

                telefono.Ejecutar("tap btnCheckIn2T");
                // The second shift's check-in and check-out go out as flags 8 and 9.
                Assert.Equal("8", telefono.Estado.movimientos.Last().mov);
                string abierta = Telefono.Ultimo(telefono.Ejecutar(Volver));
                Assert.Contains("label UserAddress: 12 Elm St\nbutton btnCheckOut2T: Check-Out 2nd Shift\nbutton btnMemo2T: Memo 2nd Shift\nbutton btnExit", abierta);

                telefono.Ejecutar("tap btnMemo2T", "type Memo Late delivery", "tap btnCheckOut2T");
                Movimiento punch = telefono.Estado.movimientos.Last();
                Assert.Equal(("9", "Late delivery"), (punch.mov, punch.memo));
                string terminada = Telefono.Ultimo(telefono.Ejecutar(Volver));
                // After flag 9 the day is done and only Exit remains.
                Assert.Contains("label UserAddress: 12 Elm St\nbutton btnExit", terminada);
            }
        }

        [Fact]
        public void NightShiftCheckOutClosesYesterdaysCheckInAndOffersCheckInAgain()
        {
            // A phone in German writes dates with dots, not slashes.
            CultureInfo cultura = CultureInfo.CurrentCulture;
            // The culture is changed around the whole test and restored in finally, so a failure
            // cannot leave later tests on the same thread in German.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                NightShiftCheckOut();
            }
            finally
            {
                CultureInfo.CurrentCulture = cultura;
            }
        }

        static void NightShiftCheckOut()
        {
            using (var telefono = new Telefono())
            {
                Environment.SetEnvironmentVariable("GEO_FIX", "40.5,-3.25");
                telefono.Lanzar();
                // An open check-in from yesterday at 22:00 makes the page offer both a fresh
                // check-in and the night-shift check-out.
                App.Database.RegistraMovimiento("ana", Fecha(-1), "22:00", "1", "0", "40.5").Wait();

                string abierta = Telefono.Ultimo(telefono.Entrar("ana", "ana2026"));
                Assert.Contains("label UserAddress: 12 Elm St\nbutton btnCheckIn: Check-In\nbutton btnCheckOT: Check Out Night Shift\nbutton btnPto: PTO\nbutton btnExit", abierta);

                string salida = Telefono.Ultimo(telefono.Ejecutar("tap btnCheckOT"));
                Assert.Contains("label Respuesta: Night Shift Check-Out registered at", salida);
                Assert.Equal("5", telefono.Estado.movimientos.Last().mov);
                // The flag 5 row is kept under yesterday beside the check-in it closes, and today
                // has no rows; the server's Horas also files a 5 under the day before.
                Assert.Equal(new[] { "1", "5" }, App.Database.GetMovimientoPorFechaAyerUsuario("ana").Result.Select(m => m.bandera));
                Assert.Empty(App.Database.GetMovimientoPorFechaUsuario("ana").Result);

                string despues = Telefono.Ultimo(telefono.Ejecutar(Volver));
                // With yesterday closed, the night option is gone.
                Assert.Contains("label UserAddress: 12 Elm St\nbutton btnCheckIn: Check-In\nbutton btnPto: PTO\nbutton btnExit", despues);
            }
        }

        [Fact]
        public void WithNoPhotoStoredNorListedByTheServerCheckAndSettingsStillShowTheProfile()
        {
            using (var telefono = new Telefono())
            {
                // The second employee's photo is blanked on the server. After login that user is
                // removed from the server's list before Agree, so Check and then Settings must
                // build the profile without the server listing it. The image line is then expected
                // to hold the photo prefix alone.
                telefono.Estado.Usuario("luis").foto = "";
                telefono.Lanzar("type UserIDEntry luis", "type PasswordEntry luis2026", "tap btnLogin");
                telefono.Estado.usuarios.Remove(telefono.Estado.Usuario("luis"));

                string check = Telefono.Ultimo(telefono.Ejecutar("tap btnAgree"));
                // The name label is expected to join first and last name with two spaces.
                Assert.Contains($"image foto: {torreTo.Droid.JSON.Constants.API_FotoPerfil}\nlabel UserName: Luis  Garcia\n", check);
                Assert.Contains("label UserName: Luis  Garcia\n", Telefono.Ultimo(telefono.Ejecutar("tap btnSettings")));
            }
        }

        [Fact]
        public void WithoutAGpsFixAPunchAlertsAndSendsNothing()
        {
            using (var telefono = new Telefono())
            {
                // GEO_FIX is not set here. The test expects the GPS alert, no new server punch and
                // no local row.
                int antes = telefono.Estado.movimientos.Count;
                string salida = Telefono.Ultimo(telefono.Entrar("ana", "ana2026", "tap btnCheckIn"));

                Assert.Contains("[alert] GPS Signal Not Found:  Please Turn ON Location Services  to Check-In / Check Out", salida);
                Assert.Contains("button btnCheckIn: Check-In", salida);
                Assert.Equal(antes, telefono.Estado.movimientos.Count);
                Assert.Empty(App.Database.GetMovimientoPorFechaUsuario("ana").Result);
            }
        }

        [Fact]
        public void PtoConfirmSendsFlag3AndShowsTheReply()
        {
            using (var telefono = new Telefono())
            {
                Environment.SetEnvironmentVariable("GEO_FIX", "40.5,-3.25");
                string pto = Telefono.Ultimo(telefono.Entrar("ana", "ana2026", "tap btnPto"));
                // The first PTO tap only opens a confirmation page; the second one sends flag 3.
                Assert.Contains("label PTOnombre: Ana  Lopez\nbutton btnPto: Confirm\n", pto);

                string confirmado = Telefono.Ultimo(telefono.Ejecutar("tap btnPto"));
                Movimiento punch = telefono.Estado.movimientos.Last();
                Assert.Equal(("ana", "3"), (punch.user_id, punch.mov));
                Assert.Contains($"label PTOConfirm: PTO registered at {punch.fecha:HH:mm}\nbutton btnExit", confirmado);
            }
        }
    }
}
