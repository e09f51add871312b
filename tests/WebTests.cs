/*
 * Opens each web page reachable from the login screen and, after a first login, from the Check
 * screen, asserting the address that every page's web view loads.
 */
using torreTo.Droid.JSON;
using Xunit;

namespace torreTo.Tests
{
    public class WebTests
    {
        [Fact]
        public void WebPagesFromLoginAndCheckShowTheirAddress()
        {
            using (var telefono = new Telefono())
            {
                // Each page is left with btnExit before the next one is opened.
                string inicio = telefono.Lanzar("tap btnCompany", "tap btnExit", "tap btnTermsConditions", "tap btnExit", "tap btnHelp");
                Assert.Contains("== WebCompany: Time Beagle ==\nimage: LOGORAI.png\nweb webView: https://www.worktime.example/app/empresasV1.php\n", inicio);
                Assert.Contains("== Terms: Time Beagle ==\nimage: LOGORAI.png\nweb webView: https://docs.google.com/gview?embedded=true&url=https://www.product.example/docs/img/Document.pdf\n", inicio);
                Assert.Contains("== tutorial: Time Beagle ==\nimage: LOGORAI.png\nweb webView: https://www.youtube.com/embed/HOzPKf5NhVU\n", Telefono.Ultimo(inicio));

                string web1 = Telefono.Ultimo(telefono.Ejecutar("tap btnExit", "type UserIDEntry ana", "type PasswordEntry ana2026", "tap btnLogin", "tap btnAgree", "tap btnWeb"));
                // This page's address is read from Constants.API_LoginWeb rather than written out.
                Assert.Contains($"== Web1: Time Beagle ==\nimage: LOGORAI.png\nweb webView: {Constants.API_LoginWeb}\n", web1);
            }
        }
    }
}
