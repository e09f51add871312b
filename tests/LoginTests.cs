/*
 * Drives the login screen on a fresh phone and back end: a first login that stores the user and
 * opens the disclaimer, the inputs it refuses, and how agreeing to the disclaimer is recorded so
 * that later logins skip it. Each test reads the local database through App.Database and the
 * requests through Direcciones.
 */
using System.Linq;
using torreTo.Droid;
using Xunit;

namespace torreTo.Tests
{
    public class LoginTests
    {
        [Fact]
        public void FirstLoginStoresTheUserAndOpensDisclaimer()
        {
            using (var telefono = new Telefono())
            {
                string salida = telefono.Lanzar("type UserIDEntry ana", "type PasswordEntry ana2026", "tap btnLogin");

                Assert.StartsWith("> tap btnLogin\n== Disclaimer: Time Beagle ==\nlabel empresa: Acme Cleaning\n", Telefono.Ultimo(salida));
                Assert.Contains(telefono.Direcciones, d => d.Contains("bd_userA.php"));
                // Direcciones keeps each request's path plus its query string, so this shows the
                // typed password appears in no request address.
                Assert.DoesNotContain(telefono.Direcciones, d => d.Contains("ana2026"));
                // Single fails unless exactly one user row was stored.
                var usuario = App.Database.GetUsuario().Result.Single();
                Assert.Equal(new[] { "ana", "Ana", "Lopez", "12 Elm St", "Acme Cleaning", "1", "ana.jpg" },
                    new[] { usuario.user_id, usuario.nombre, usuario.lastname, usuario.direccion, usuario.empresa, usuario.rol, usuario.foto });
            }
        }

        [Fact]
        public void LoginRefusesEmptyFieldsAWrongPasswordAndASecondUserOnTheDevice()
        {
            using (var telefono = new Telefono())
            {
                Assert.Contains("[alert] ALERT: Empty DATA ! Try Again [OK]\n== MainPage", Telefono.Ultimo(telefono.Lanzar("type UserIDEntry ana", "tap btnLogin")));
                // Only the password is typed here and the user entry is not retyped, so this
                // exercises the wrong-password path rather than the empty-field one.
                Assert.Contains("[alert] Uh oh MP1.0: Error Wrong User or Password! [OK]\n== MainPage", Telefono.Ultimo(telefono.Ejecutar("type PasswordEntry ana", "tap btnLogin")));
                Assert.Empty(App.Database.GetUsuario().Result);

                // The first user logs in and cancels the disclaimer, which leaves one stored user
                // but no agreement.
                telefono.Ejecutar("type PasswordEntry ana2026", "tap btnLogin", "tap btnCancel");
                string otro = Telefono.Ultimo(telefono.Ejecutar("type UserIDEntry luis", "type PasswordEntry luis2026", "tap btnLogin"));
                Assert.Contains("[alert] Alert!!!: Only one user id is accepted per device [OK]\n== MainPage", otro);
                // After the second user is refused, both entries are cleared.
                Assert.Contains("entry UserIDEntry: \nentry PasswordEntry: \n", otro);
                Assert.Equal("ana", App.Database.GetUsuario().Result.Single().user_id);
            }
        }

        [Fact]
        public void DisclaimerCancelGoesBackToLoginAndAgreeIsAskedOnlyOnce()
        {
            using (var telefono = new Telefono())
            {
                string cancelado = Telefono.Ultimo(telefono.Lanzar("type UserIDEntry ana", "type PasswordEntry ana2026", "tap btnLogin", "tap btnCancel"));
                Assert.Contains("== MainPage: Time Beagle ==\nimage: LOGORAI.png\nentry UserIDEntry: ana\n", cancelado);
                // Cancelling writes no disclaimer row.
                Assert.Empty(App.Database.GetDisclaimer().Result);

                string aceptado = Telefono.Ultimo(telefono.Ejecutar("type PasswordEntry ana2026", "tap btnLogin", "tap btnAgree"));
                Assert.StartsWith("> tap btnAgree\n== Check: Time Beagle ==", aceptado);
                Assert.Equal("ana", App.Database.GetDisclaimer().Result.Single().user_id);

                // With the agreement stored, the next login goes straight to Check.
                string despues = Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "type PasswordEntry ana2026", "tap btnLogin"));
                Assert.StartsWith("> tap btnLogin\n== Check: Time Beagle ==", despues);
            }
        }
    }
}
