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
                var usuario = App.Database.GetUsuario().Result.Single();
                Assert.Equal(new[] { "ana", "Ana", "Lopez", "12 Elm St", "Acme Cleaning", "1", "ana.jpg" },
                    new[] { usuario.user_id, usuario.nombre, usuario.lastname, usuario.direccion, usuario.empresa, usuario.rol, usuario.foto });
            }
        }
    }
}
