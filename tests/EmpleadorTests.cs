/*
 * Drives the employer's pages through a Telefono and compares their transcript with the server's
 * seeded state. The tests also change that state in place, adding buildings, moving an employee
 * and removing a user, to see the pages follow it. Punches are sent straight through
 * App.JsonManager rather than through the employee's pages. Each list is reopened with Exit and
 * its button before it is checked. Summary counts, building rows and pickers are compared as exact
 * label lines.
 */
using System.IO;
using System.Linq;
using torreTo.Droid;
using torreTo.Droid.JSON;
using torreTo.Server;
using Xunit;

namespace torreTo.Tests
{
    public class EmpleadorTests
    {
        [Fact]
        public void EmployerLoginAgreesThenShowsTheSummaryInManager()
        {
            using (var telefono = new Telefono())
            {
                string salida = telefono.Entrar("marta", "jefa2026");
                // An employer login passes through the Disclaimer page and only Agree opens
                // Manager, so Ultimo's result is expected to start at that tap.
                Assert.Contains("> tap btnLogin\n== Disclaimer: Time Beagle ==", salida);

                string manager = Telefono.Ultimo(salida);
                Assert.StartsWith("> tap btnAgree\n== Manager: Time Beagle ==\nlabel empresa: Acme Cleaning\n", manager);
                Assert.Contains($"image foto: {Constants.API_FotoPerfil}marta.jpg\nlabel nombre: Marta Ruiz\n", manager);
                Assert.Contains("label statusValor: Active Employer\n", manager);
                // The office and employee counts match the server's building list and the
                // company's employees, which Servidor's employer endpoint sends as strings.
                Assert.Contains("label numOfficeValor: 2\n", manager);
                Assert.Contains("label numEmployeesValor: 2\n", manager);
                Assert.Contains("label balanceValor: 350.00\n", manager);
                Assert.Contains("label dueDateValor: 2027-01-15\n", manager);
            }
        }

        [Fact]
        public void WithNoPhotoStoredNorListedByTheServerManagerAndSettingsMgrStillShowTheEmployer()
        {
            using (var telefono = new Telefono())
            {
                telefono.Estado.Usuario("marta").foto = "";
                telefono.Lanzar("type UserIDEntry marta", "type PasswordEntry jefa2026", "tap btnLogin");
                // As in the employee's case, the employer is removed from the server after login
                // and before Agree. Manager and SettingsMgr must then show the profile without the
                // server listing it; Manager's name label uses one space and SettingsMgr's uses
                // two.
                telefono.Estado.usuarios.Remove(telefono.Estado.Usuario("marta"));

                string manager = Telefono.Ultimo(telefono.Ejecutar("tap btnAgree"));
                Assert.Contains($"image foto: {Constants.API_FotoPerfil}\nlabel nombre: Marta Ruiz\n", manager);
                Assert.Contains("label UserName: Marta  Ruiz\n", Telefono.Ultimo(telefono.Ejecutar("tap btnSettings")));
            }
        }

        [Fact]
        public void BuildingsCountTheirEmployeesAndThoseWhoseLatestPunchTodayIsACheckIn()
        {
            using (var telefono = new Telefono())
            {
                string antes = Telefono.Ultimo(telefono.Entrar("marta", "jefa2026", "tap btnEdificios"));
                // Each seeded building has one employee and none checked in until a punch is sent.
                Assert.Contains("  header: Building | Employee | Check\n  row: 100 Main St | 1 | 0\n  row: 200 Oak Ave | 1 | 0\n", antes);

                // Flag 1 makes the first building's Check column 1, and the flag 2 below brings it
                // back to 0. This matches how Servidor counts an employee: by whether the latest
                // punch today is 1 or 8.
                App.JsonManager.API_RegistraMovimiento("ana", "40.5", "-3.25", "1").Wait();
                Assert.Contains("  row: 100 Main St | 1 | 1\n", Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "tap btnEdificios")));

                App.JsonManager.API_RegistraMovimientoMemo("ana", "40.5", "-3.25", "2", "").Wait();
                Assert.Contains("  row: 100 Main St | 1 | 0\n", Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "tap btnEdificios")));
            }
        }

        [Fact]
        public void CheckHoursListsTodaysEmployeesOfThePickedBuilding()
        {
            using (var telefono = new Telefono())
            {
                telefono.Entrar("marta", "jefa2026");
                string respuesta = App.JsonManager.API_RegistraMovimiento("ana", "40.5", "-3.25", "1").Result;

                string edificios = Telefono.Ultimo(telefono.Ejecutar("tap btnCheckHours"));
                Assert.Contains("picker edificio: Select a Building | 0: 100 Main St | 1: 200 Oak Ave | selected: none\n", edificios);

                // The reply ends with the punch time in HH:mm, so its last five characters are
                // that time: a reply ending "at 09:41" gives "09:41".
                string hora = respuesta.Substring(respuesta.Length - 5);
                Assert.Contains($"  header:  | User | Chk Time | Location\n  row: Ana | Lopez | {hora} | 40.5,-3.25\nbutton btnExit", Telefono.Ultimo(telefono.Ejecutar("pick edificio 0")));
                // The second building's employee has no punch today, and the server leaves out
                // employees without one, so only the header is left.
                Assert.Contains("  header:  | User | Chk Time | Location\nbutton btnExit", Telefono.Ultimo(telefono.Ejecutar("pick edificio 1")));

                // Two seeded buildings plus 29 added (n from 3 to 31) make 31 entries, so index 30
                // is the last one, e31. The employee is moved there first so that its list is not
                // empty.
                for (int n = 3; n <= 31; n++)
                    telefono.Estado.edificios.Add(new Edificio { edificio = "e" + n, direccion = n + " Bay St" });
                telefono.Estado.Usuario("ana").edificio = "e31";
                string treintaYUno = Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "tap btnCheckHours", "pick edificio 30"));
                Assert.Contains("| 30: 31 Bay St | selected: 31 Bay St\n", treintaYUno);
                Assert.Contains($"  row: Ana | Lopez | {hora} | 40.5,-3.25\n", treintaYUno);
            }
        }

        [Fact]
        public void EmployeesShowsThePickedEmployeesStatusDateBuildingAndPhoto()
        {
            using (var telefono = new Telefono())
            {
                string lista = Telefono.Ultimo(telefono.Entrar("marta", "jefa2026", "tap btnEmpl"));
                Assert.Contains("picker empleado: Select a Employee | 0: Lopez Ana | 1: Garcia Luis | selected: none\n", lista);

                string luis = Telefono.Ultimo(telefono.Ejecutar("pick empleado 1"));
                Assert.Contains($"image foto: {Constants.API_FotoPerfil}luis.jpg\n", luis);
                Assert.Contains("label statusValor: Inactive\n", luis);
                Assert.Contains("label ingresoValor: 2022-09-01\n", luis);
                // The building line shows the address, which Servidor looks up from the employee's
                // building id.
                Assert.Contains("label edificioValor: 200 Oak Ave\n", luis);
            }
        }

        [Fact]
        public void SettingsMgrChangesThePasswordAndItsTermsGoBackToIt()
        {
            using (var telefono = new Telefono())
            {
                string vacias = Telefono.Ultimo(telefono.Entrar("marta", "jefa2026", "tap btnSettings", "tap btnPassword", "tap btnPasswordChange"));
                // Unlike the employee's Settings, every alert here is expected to leave the page
                // on SettingsMgr.
                Assert.Contains("[alert]  Warning !!: Please type the new password  [OK]\n== SettingsMgr", vacias);
                Assert.Equal("jefa2026", telefono.Estado.Usuario("marta").password);

                string cambio = Telefono.Ultimo(telefono.Ejecutar("tap btnPassword",
                    "type pass1 otra2027", "type pass2 otra2027", "tap btnPasswordChange"));
                Assert.Contains("[alert] Password Changed !!: Next time you login use the new password  [OK]\n== SettingsMgr", cambio);
                Assert.Equal("otra2027", telefono.Estado.Usuario("marta").password);

                string terminos = Telefono.Ultimo(telefono.Ejecutar("tap btnTermsConditions"));
                Assert.Contains("== TermsA: Time Beagle ==\nimage: LOGORAI.png\nweb webView: https://docs.google.com/gview?", terminos);
                // Terms share the TermsA page with the employee, yet here Exit must return to
                // SettingsMgr.
                Assert.Contains("== SettingsMgr: Time Beagle ==", Telefono.Ultimo(telefono.Ejecutar("tap btnExit")));
            }
        }

        [Fact]
        public void ChangePhotoMgrUploadsThePickedPictureAndTakePictureFindsNoCamera()
        {
            using (var telefono = new Telefono())
            {
                string foto = Path.Combine(telefono.Carpeta, "jefa.png");
                File.WriteAllBytes(foto, new byte[] { 0x89, 0x50, 0x4E, 0x47 });

                string camara = Telefono.Ultimo(telefono.Entrar("marta", "jefa2026", "tap btnSettings", "tap btnFoto", "tap TakePictureButton"));
                Assert.Contains("[alert] No camera: No camera available [OK]\n== WebFotoMgr", camara);

                string cancelada = Telefono.Ultimo(telefono.Ejecutar("tap UploadPictureButton", ""));
                Assert.Contains("button UploadPictureButton: Load Picture\n", cancelada);

                // The picked file's path is given right after the upload tap, and btnOk sends it.
                string subida = Telefono.Ultimo(telefono.Ejecutar("tap UploadPictureButton", foto, "tap btnOk"));
                Assert.Contains("[alert] Photo:  photo updated [OK]", subida);
                // Servidor keeps only the part after the last slash or backslash of the uploaded
                // file name. The test therefore expects the copy under that bare name in the fotos
                // folder inside Carpeta.
                Assert.Equal(File.ReadAllBytes(foto), File.ReadAllBytes(Path.Combine(telefono.Carpeta, "fotos", "jefa.png")));
                Assert.Equal("jefa.png", telefono.Estado.Usuario("marta").foto);
                Assert.Equal("jefa.png", App.Database.GetUsuario().Result.Single().foto);
                // Reopening Settings is expected to show the new picture from the server's photo
                // route.
                Assert.Contains($"image foto: {Constants.API_FotoPerfil}jefa.png\n", Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "tap btnSettings")));
            }
        }

        [Fact]
        public void WebShowsTheLoginPageAndPayCarriesTheBalanceInItsLink()
        {
            using (var telefono = new Telefono())
            {
                string web = Telefono.Ultimo(telefono.Entrar("marta", "jefa2026", "tap btnWeb"));
                Assert.Contains($"== Web: Time Beagle ==\nimage: LOGORAI.png\nweb webView: {Constants.API_LoginWeb}\n", web);

                string pago = Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "tap btnPagar"));
                // The pay link is expected to end in the balance the server holds, the same text
                // Manager shows.
                Assert.Contains("== Paypal: Time Beagle ==\nimage: LOGORAI.png\nweb webView: https://paypal.me/torreto/350.00\n", pago);
            }
        }
    }
}
