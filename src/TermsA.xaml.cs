/*
 * Reads the stored user's role each time the page appears, then loads the embedded PDF; the exit
 * button opens the settings page that matches that role.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using torreTo.Droid.Data;

namespace torreTo.Droid
{
    public partial class TermsA : ContentPage
    {
        public string _user_id { get; set; }
        public string _rol { get; set; }

        public TermsA()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await CargaDatos();
            webView.Source = "https://docs.google.com/gview?embedded=true&url=https://www.product.example/docs/img/Document.pdf";
        }
        private async Task CargaDatos()
        {
            var result = await App.Database.GetUsuario();

            // With no stored user, the fields keep their earlier values, which are null on first
            // appearance; only the first row is read.
            if (result.Count >= 1)
            {
                _user_id = result[0].user_id;
                _rol = result[0].rol;
            }
        }
        private async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Role "1" opens Settings; any other value, including null, opens SettingsMgr.
                if (_rol == "1")
                    await Navigation.PushModalAsync(new Settings());
                else
                    await Navigation.PushModalAsync(new SettingsMgr());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
    }
}
