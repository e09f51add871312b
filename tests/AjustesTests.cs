/*
 * Drives the app's Settings pages through a Telefono and checks each result in the transcript of
 * the last step and in the server's state. For the photo it also checks the app's database and the
 * bytes the server sends back. Each test makes its own Telefono and disposes it. Steps run in
 * order, since each one acts on the page the step before left open.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using torreTo.Droid;
using torreTo.Droid.JSON;
using Xunit;

namespace torreTo.Tests
{
    public class AjustesTests
    {
        [Fact]
        public void ChangePasswordAlertsOnEmptyFieldsAndAMismatchAndAMatchChangesItOnTheServer()
        {
            using (var telefono = new Telefono())
            {
                // With both password fields left empty the alert is expected and the server's
                // stored password must stay the old one; the mismatch step below checks the same.
                string vacias = Telefono.Ultimo(telefono.Entrar("ana", "ana2026", "tap btnSettings", "tap btnPassword", "tap btnPasswordChange"));
                Assert.Contains("[alert]  Warning !!: Please type the new password  [OK]", vacias);
                Assert.Equal("ana2026", telefono.Estado.Usuario("ana").password);

                string distintas = Telefono.Ultimo(telefono.Ejecutar("tap btnPassword",
                    "type pass1 nueva1", "type pass2 nueva2", "tap btnPasswordChange"));
                Assert.Contains("[alert]  Warning !!: Passwords do not match, Please try again  [OK]", distintas);
                Assert.Equal("ana2026", telefono.Estado.Usuario("ana").password);

                string iguales = Telefono.Ultimo(telefono.Ejecutar("tap btnPassword", "type pass1 nueva1", "type pass2 nueva1", "tap btnPasswordChange"));
                Assert.Contains("[alert] Password Changed !!: Next time you login use the new password  [OK]", iguales);
                Assert.Equal("nueva1", telefono.Estado.Usuario("ana").password);
                // No address in Direcciones may carry the new password, so it has to go in the
                // request body, where Servidor's Mapear also looks for a parameter.
                Assert.DoesNotContain(telefono.Direcciones, d => d.Contains("nueva1"));

                // Two exits lead back to the login page, which is expected to keep the user id, so
                // only the password is typed: the old one must now fail and the new one must reach
                // Check.
                string vieja = Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "tap btnExit", "type PasswordEntry ana2026", "tap btnLogin"));
                Assert.Contains("Error Wrong User or Password!", vieja);
                Assert.StartsWith("> tap btnLogin\n== Check:", Telefono.Ultimo(telefono.Ejecutar("type PasswordEntry nueva1", "tap btnLogin")));
            }
        }

        [Fact]
        public void ReadTermsOpensTermsAWhoseHomeGoesBackToSettings()
        {
            using (var telefono = new Telefono())
            {
                string terminos = Telefono.Ultimo(telefono.Entrar("ana", "ana2026", "tap btnSettings", "tap btnTermsConditions"));
                Assert.Contains("== TermsA: Time Beagle ==\nimage: LOGORAI.png\nweb webView: https://docs.google.com/gview?embedded=true&url=https://www.product.example/docs/img/Document.pdf\n", terminos);

                Assert.Contains("== Settings: Time Beagle ==", Telefono.Ultimo(telefono.Ejecutar("tap btnExit")));
            }
        }

        [Fact]
        public void ChangePhotoUploadsThePickedPictureAndTakePictureFindsNoCamera()
        {
            using (var telefono = new Telefono())
            {
                string foto = Path.Combine(telefono.Carpeta, "nueva.jpg");
                File.WriteAllBytes(foto, new byte[] { 0xFF, 0xD8, 1, 2, 3 });

                // The camera step expects the no-camera alert. The argument after each upload tap
                // below stands for the picked file, and the written file's path makes the page
                // show the picture and a Select Picture button.
                string camara = Telefono.Ultimo(telefono.Entrar("ana", "ana2026", "tap btnSettings", "tap btnFoto", "tap TakePictureButton"));
                Assert.Contains("[alert] No camera: No camera available [OK]", camara);

                string cancelada = Telefono.Ultimo(telefono.Ejecutar("tap UploadPictureButton", ""));
                Assert.Contains("button UploadPictureButton: Load Picture\n", cancelada);

                string elegida = Telefono.Ultimo(telefono.Ejecutar("tap UploadPictureButton", foto));
                Assert.Contains("image Image1: (picture)\nbutton TakePictureButton: Take Picture\nbutton btnOk: Select Picture\n", elegida);

                string subida = Telefono.Ultimo(telefono.Ejecutar("tap btnOk"));
                Assert.Contains("[alert] Photo:  photo updated [OK]", subida);
                Assert.Equal("nueva.jpg", telefono.Estado.Usuario("ana").foto);
                // The new name must reach three places: the server's user, the single user row in
                // the app's database, and the server's photo route, which must return exactly the
                // bytes written above.
                Assert.Equal("nueva.jpg", App.Database.GetUsuario().Result.Single().foto);
                using (var cliente = new HttpClient())
                    Assert.Equal(File.ReadAllBytes(foto), cliente.GetByteArrayAsync(Constants.API_FotoPerfil + "nueva.jpg").Result);

                // The page Exit returns to must now point its image at the uploaded name.
                Assert.Contains($"image foto: {Constants.API_FotoPerfil}nueva.jpg\n", Telefono.Ultimo(telefono.Ejecutar("tap btnExit")));
            }
        }
    }
}
