/*
 * Fills the page from the first locally stored user each time it appears, showing name and company
 * and keeping the user id. The PTO button checks internet access, sends that id with code "3"
 * through the tracking class, then swaps the button for the returned text. Two other buttons open
 * other pages modally. Any exception is shown as an alert with its message.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torreTo.Droid;
using torreTo.Droid.Data;
using torreTo.Droid.Comportamiento;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PTO : ContentPage
    {
        /// <summary>
        /// Set only by CargaDatos when a stored user exists; otherwise it stays null and that null
        /// is what btnPto_Clicked sends.
        /// </summary>
        public string _user_id { get; set; }
        public string _UserName { get; set; }

        Conexion.ValidaConexion objValidaConexion = new Conexion.ValidaConexion();
        public PTO()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The confirmation shows only once a PTO request has been sent.
            PTOConfirm.IsVisible = false;
            await CargaDatos();
        }

        private async Task CargaDatos()
        {
            try
            {
                var usuarios = await App.Database.GetUsuario();
                // Only the first row is used, even when several users are stored.
                if (usuarios.Count >= 1)
                {
                    // This local shadows the property; the assignment through this below is what
                    // keeps the id for the PTO request.
                    var _user_id = usuarios[0].user_id;
                    // Joined with two spaces, so "A" and "B" become "A  B".
                    var name = usuarios[0].nombre + "  " + usuarios[0].lastname;

                    PTOnombre.Text = name;
                    this._user_id = _user_id;
                    this._UserName = name;
                    empresa.Text = usuarios[0].empresa;

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        private async void btnPto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When offline, nothing is sent and the button and label keep their current state.
                bool bConexion = objValidaConexion.ValidaInternet();
                if (bConexion) //Valida Conexion a internet
                {
                    csRastreo objRastreo = new csRastreo();
                    var resultado = await objRastreo.EnviaUbicacion(_user_id, "3"); //3 Salida PTO time
                    // OnAppearing hides the confirmation again but never makes this button visible
                    // again.
                    btnPto.IsVisible = false;
                    PTOConfirm.IsVisible = true;

                    // The server's reply replaces the "PTO Confirm" label text, shown from now on.
                    PTOConfirm.Text = resultado;
                }
                else
                {
                    await DisplayAlert("Uh oh", "Error internet connection", "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        private async void btnCheckHours_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pushed modally, so this page stays on the stack underneath.
                await Navigation.PushModalAsync(new MainPage());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        private async void btnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Check());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
    }
}
