// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: shows the application's pages
// on the text screen and prints its alerts.
using System;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        static readonly object suscriptor = new object();

        protected void LoadApplication(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(suscriptor, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(suscriptor, Page.AlertSignalName, (pagina, alerta) =>
            {
                Console.WriteLine($"[alert] {alerta.Title}: {alerta.Message} [{alerta.Cancel}]");
                // Every alert is answered as if cancelled, where the real platform shows a dialog
                // and returns the user's choice.
                alerta.SetResult(false);
            });
            application.ModalPushed += (sender, e) => Mostrar(e.Modal);
            Mostrar(application.MainPage);
            application.SendStart();
        }

        static void Mostrar(Page pagina)
        {
            pagina.IsPlatformEnabled = true;
            pagina.SendAppearing();
        }
    }
}
