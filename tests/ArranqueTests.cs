/*
 * Checks the first page on launch: with nothing stored, the user and password fields are empty and
 * the login and company buttons are shown. Once a user is saved in the app's database, a new
 * launch fills the user id from it.
 */
using torreTo.Droid;
using Xunit;

namespace torreTo.Tests
{
    public class ArranqueTests
    {
        [Fact]
        public void LaunchShowsTheLoginPageWithTheStoredUserIdFilledIn()
        {
            using (var telefono = new Telefono())
            {
                string vacio = telefono.Lanzar();
                Assert.StartsWith("== MainPage: Time Beagle ==", vacio);
                Assert.Contains("entry UserIDEntry: \n", vacio);
                Assert.Contains("entry PasswordEntry: \n", vacio);
                Assert.Contains("button btnLogin: LOG-IN", vacio);
                Assert.Contains("button btnCompany: Create Company Account", vacio);
                Assert.Contains("button btnTermsConditions: Read our Terms and Conditions", vacio);

                // Lanzar is called again after saving, so the page is built anew after the row
                // exists.
                App.Database.RegistraUsuario("ana", "Ana", "Lopez", "12 Elm St", "Acme Cleaning", "1", "ana.jpg").Wait();
                Assert.Contains("entry UserIDEntry: ana\n", telefono.Lanzar());
            }
        }
    }
}
