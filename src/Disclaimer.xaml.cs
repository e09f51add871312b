/*
 * Shows a terms page backed by the local database. When the page appears, it reads the stored
 * user's id, role and company, and then loads a document viewer URL into the web view. Agreeing
 * saves the acceptance under that user id and opens a modal page chosen by role. Cancelling opens
 * the main page modally.
 */
using System;
using System.Threading.Tasks;
using torreTo.Droid.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Disclaimer : ContentPage
    {

        /// <summary>
        /// Set by CargaDatos from the first stored user; if no user is stored, it stays null and is
        /// still passed to RegistraDisclaimerAceptado.
        /// </summary>
        public string _user_id { get; set; }
        public string _rol { get; set; }
        
        public Disclaimer()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first, so the user fields and company label are filled before the web view
            // source is set.
            await CargaDatos();
            Wview.Source = "https://docs.google.com/gview?embedded=true&url=https://files.example/docs/terms.pdf";

        }
        private async Task ValidDisclaimer()
        {
            try
            {
                var disclaimer = await App.Database.GetDisclaimer();
                // One or more stored acceptance records sends the user straight to Check.
                if (disclaimer.Count >= 1)
                {
                    await Navigation.PushModalAsync(new Check());
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        private async Task CargaDatos()
        {
            var User = await App.Database.GetUsuario();
            if (User.Count >= 1)
            {
                _user_id = User[0].user_id;
                _rol = User[0].rol;
                empresa.Text = User[0].empresa;
            }

        }

        private async void BtnAgree_Clicked(object sender, EventArgs e)
        {
            try
            {
               // Saved before navigating, so a failed save shows the alert and leaves the user on
               // this page.
               await App.Database.RegistraDisclaimerAceptado(_user_id);
                
                // Role "1" goes to Check; any other value, including null, goes to Manager.
                if (_rol  == "1")
                {
                    await Navigation.PushModalAsync(new Check());
                }
                else
                {
                    await Navigation.PushModalAsync(new Manager());
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                 await Navigation.PushModalAsync(new MainPage());
  
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

    }

}
