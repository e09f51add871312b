/*
 * Runs a time-clock screen for the first locally stored user. Each time the page appears it fills
 * the profile block from the local database, fetching the photo name from the employee-data API
 * when none is stored. It then reads today's and yesterday's punch records to decide which punch
 * buttons to show. Each punch handler checks connectivity, sends the user's location with a flag
 * through csRastreo, shows the returned message in Respuesta and hides the buttons it touched. The
 * handlers do not re-run ValidaRegistro, so the full button set is recomputed only on the next
 * appearance. The remaining buttons push other pages modally.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using torreTo.Droid.Comportamiento;
using torreTo.Droid.Data;
using torreTo.Droid.Models;
using torreTo.Droid.Conexion;
using torreTo.Droid.JSON;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Check
    {
        /// <summary>
        /// Page-wide tracker used only by BtnCheckOT_Clicked; the other punch handlers declare a
        /// local instance with the same name that hides this field.
        /// </summary>
        private csRastreo objcsRastreo = new csRastreo();
        /// <summary>
        /// Shared by every punch handler; a false result shows an alert and nothing is sent.
        /// </summary>
        private ValidaConexion objValidaConexion = new ValidaConexion();
        /// <summary>
        /// Set from the first user row in OnAppearing or CargaDatos; with no row it keeps its
        /// previous value (null on first load), and ValidaRegistro and the punch handlers use it
        /// anyway.
        /// </summary>
        public string _user_id { get; set; }
        public string _UserName { get; set; }

        public Check()
        {
            InitializeComponent();
        }

        /// <summary>
        /// async void because it overrides the lifecycle hook; ValidaRegistro is awaited only after
        /// the profile load so the punch queries see the current _user_id.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The memo editor starts hidden and the profile block shown; only the Memo and Memo
            // 2nd Shift buttons swap them, and only a check-out sends the memo's text.
            stackMemo.IsVisible = false;
            stackLabel.IsVisible = true;
            //usuario
            var varUsuario = await App.Database.GetUsuario();
            // Only the first row is read; any further rows are ignored.
            if (varUsuario.Count >= 1)
            {
                var tbluser_user_id = varUsuario[0].user_id;
                // First and last name are joined with two spaces here, while CargaDatos uses one.
                var tbluser_name = varUsuario[0].nombre + "  " + varUsuario[0].lastname;
                var tbluser_direccion = varUsuario[0].direccion;
                var tbluser_empresa = varUsuario[0].empresa;
                var tbluser_foto = varUsuario[0].foto;

                // With no stored photo name, the photo name comes from the first element of the
                // employee-data API result; an empty result leaves the name empty.
                if (string.IsNullOrEmpty(tbluser_foto) == true)
                {
                    List<JsonModelResponse_EmpleadosDatos> varEmpleado = null;
                    varEmpleado = await App.JsonManager.API_EmpleadosDatos(tbluser_user_id);
                    if (varEmpleado.Count > 0)
                        tbluser_foto = varEmpleado[0].foto;
                }


                _user_id = tbluser_user_id;
                _UserName = tbluser_name;
                UserName.Text = _UserName;
                UserAddress.Text = tbluser_direccion;
                Company.Text = tbluser_empresa;
                // The string is the API prefix plus the file name and converts implicitly to an
                // ImageSource; an empty photo name leaves just the prefix.
                foto.Source = Constants.API_FotoPerfil + tbluser_foto;
            }

            await ValidaRegistro();
        }

        /// <summary>
        /// Today's records win; yesterday's are consulted only when today has none. In each list
        /// the last element is treated as the latest punch, and its bandera picks the button set.
        /// </summary>
        private async Task ValidaRegistro()
        {
            //COnsulta para validar sie existe registro en el dia
            var varSel = await App.Database.GetMovimientoPorFechaUsuario(_user_id);

            int indexOC = 0;
            var varSelOC = await App.Database.GetMovimientoPorFechaAyerUsuario(_user_id);


            // Example: a user with no rows for either day gets only Check In and PTO, the first
            // punch of a fresh day.
            if (varSel.Count == 0 && varSelOC.Count == 0)
            {
                btnCheckIn.IsVisible = true;
                btnPto.IsVisible = true;
                btnCheckOut.IsVisible = false;
                btnMemo.IsVisible = false;
                btnCheckIn2T.IsVisible = false;
                btnCheckOut2T.IsVisible = false;
                btnMemo2T.IsVisible = false;
                btnCheckOT.IsVisible = false;

            }
            else if (varSel.Count == 0 && varSelOC.Count > 0)
            {
                // Flags "1" and "8" are what the Check In and Check In 2nd Shift buttons send, so
                // yesterday ending on either adds Check OT next to a fresh Check In. Memo and Memo
                // 2nd Shift stay hidden here.
                indexOC = varSelOC.Count - 1;
                if (varSelOC[indexOC].bandera == "1" || varSelOC[indexOC].bandera == "8")
                {
                    btnCheckIn.IsVisible = true;
                    btnPto.IsVisible = true;
                    btnCheckIn2T.IsVisible = false;
                    btnCheckOut2T.IsVisible = false;
                    btnMemo2T.IsVisible = false;
                    btnCheckOut.IsVisible = false;
                    btnMemo.IsVisible = false;
                    btnCheckOT.IsVisible = true;

                }
                else
                {
                    // Any other last flag from yesterday, such as "2", "9" or "5", starts a normal
                    // day with Check In and PTO.
                    btnCheckIn.IsVisible = true;
                    btnPto.IsVisible = true;
                    btnCheckIn2T.IsVisible = false;
                    btnCheckOut2T.IsVisible = false;
                    btnMemo2T.IsVisible = false;
                    btnCheckOut.IsVisible = false;
                    btnMemo.IsVisible = false;
                    btnCheckOT.IsVisible = false;

                }
            }
            else if (varSel.Count > 0)
            {
                // After a first-shift check-in ("1") the only next steps are Check Out and its
                // Memo.
                if (varSel[varSel.Count - 1].bandera.ToString() == "1")
                {
                    btnCheckIn.IsVisible = false;
                    btnPto.IsVisible = false;
                    btnCheckIn2T.IsVisible = false;
                    btnCheckOut2T.IsVisible = false;
                    btnMemo2T.IsVisible = false;
                    btnCheckOut.IsVisible = true;
                    btnMemo.IsVisible = true;
                    btnCheckOT.IsVisible = false;
                }
                else if (varSel[varSel.Count - 1].bandera.ToString() == "2")
                {
                    // After a first-shift check-out ("2") the only next step is the second-shift
                    // check-in.
                    btnCheckIn.IsVisible = false;
                    btnPto.IsVisible = false;
                    btnCheckIn2T.IsVisible = true;
                    btnCheckOut2T.IsVisible = false;
                    btnMemo2T.IsVisible = false;
                    btnCheckOut.IsVisible = false;
                    btnMemo.IsVisible = false;
                    btnCheckOT.IsVisible = false;
                }
                else if (varSel[varSel.Count - 1].bandera.ToString() == "3")
                {
                    // Flag "3" hides every punch button; none of the handlers here sends "3".
                    btnCheckIn.IsVisible = false;
                    btnPto.IsVisible = false;
                    btnCheckOut.IsVisible = false;
                    btnMemo.IsVisible = false;
                    btnCheckIn2T.IsVisible = false;
                    btnCheckOut2T.IsVisible = false;
                    btnMemo2T.IsVisible = false;
                    btnCheckOT.IsVisible = false;
                }
                else if (varSel[varSel.Count - 1].bandera.ToString() == "8")
                {
                    // After a second-shift check-in ("8") the user can only check out of that
                    // shift or write its memo.
                    btnCheckIn.IsVisible = false;
                    btnPto.IsVisible = false;
                    btnCheckOut.IsVisible = false;
                    btnMemo.IsVisible = false;
                    btnCheckIn2T.IsVisible = false;
                    btnCheckOut2T.IsVisible = true;
                    btnMemo2T.IsVisible = true;
                    btnCheckOT.IsVisible = false;
                }
                else
                {
                    // Any other flag, for example "9" or "5", hides every punch button, so no
                    // further punch can be made from this page today.
                    btnCheckIn.IsVisible = false;
                    btnPto.IsVisible = false;
                    btnCheckOut.IsVisible = false;
                    btnMemo.IsVisible = false;
                    btnCheckIn2T.IsVisible = false;
                    btnCheckOut2T.IsVisible = false;
                    btnMemo2T.IsVisible = false;
                    btnCheckOT.IsVisible = false;
                }
            }
            else
            {
                btnCheckIn.IsVisible = true;
                btnPto.IsVisible = true;
                btnCheckIn2T.IsVisible = false;
                btnCheckOut2T.IsVisible = false;
                btnMemo2T.IsVisible = false;
                btnCheckOut.IsVisible = false;
                btnMemo.IsVisible = false;
                btnCheckOT.IsVisible = false;
            }
        }

        /// <summary>
        /// Reloads only name and address, not company or photo, under a loading dialog; any failure
        /// is shown as an alert.
        /// </summary>
        private async Task CargaDatos()
        {
            try
            {
                // Disposing the handle closes the loading dialog when the block ends, whether it
                // finishes or throws.
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Loading..."))
                {
                    //usuario
                    var varUsuario = await App.Database.GetUsuario();
                    if (varUsuario.Count >= 1)
                    {
                        var tbluser_user_id = varUsuario[0].user_id;
                        var tbluser_name = varUsuario[0].nombre + " " + varUsuario[0].lastname;
                        var tbluser_direccion = varUsuario[0].direccion;

                        _user_id = tbluser_user_id;
                        _UserName = tbluser_name;
                        UserName.Text = _UserName;
                        UserAddress.Text = tbluser_direccion;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends flag "1". It hides Check In, Check Out, Memo and PTO but leaves Check OT as
        /// ValidaRegistro set it.
        /// </summary>
        async void btnCheckIn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The using sits inside the try, so the loading dialog is already closed when the
                // catch shows its alert.
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Loading..."))
                {

                    bool esConexion = objValidaConexion.ValidaInternet();
                    if (esConexion)
                    {
                        csRastreo objcsRastreo = new csRastreo();
                        string varmsg;
                        varmsg = await objcsRastreo.EnviaUbicacion(_user_id, "1");
                        Respuesta.IsVisible = true;
                        Respuesta.Text = varmsg;

                        btnCheckIn.IsVisible = false;
                        btnCheckOut.IsVisible = false;
                        btnMemo.IsVisible = false;
                        btnPto.IsVisible = false;
                    }
                    else
                    {
                        await DisplayAlert("Uh oh", "Error internet connection", "OK");
                    }
                }

            }
            catch (Exception ex)
            {
                // Every exception from the block lands here, including network or database
                // failures, under the GPS heading with ex.Message appended directly after the
                // text.
                await DisplayAlert("GPS Signal Not Found", " Please Turn ON Location Services  to Check-In / Check Out" + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends flag "2" with Memo.Text, whether or not the editor was opened, then closes the
        /// editor and hides both shifts' check-out and memo buttons.
        /// </summary>
        async void btnCheckOut_Clicked(object sender, EventArgs e)
        {
            try
            {
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Loading..."))
                {

                    bool esConexion = objValidaConexion.ValidaInternet();
                    if (esConexion)
                    {
                        csRastreo objcsRastreo = new csRastreo();
                        string varmsg;
                        varmsg = await objcsRastreo.EnviaUbicacionMemo(_user_id, "2", Memo.Text);

                        stackLabel.IsVisible = true;
                        stackMemo.IsVisible = false;
                        Respuesta.IsVisible = true;
                        Respuesta.Text = varmsg;

                        btnCheckIn.IsVisible = false;
                        btnCheckOut.IsVisible = false;
                        btnMemo.IsVisible = false;
                        btnCheckOut2T.IsVisible = false;
                        btnMemo2T.IsVisible = false;
                        btnPto.IsVisible = false;

                    }
                    else
                    {
                        await DisplayAlert("Uh oh", "Error internet connection", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("GPS Signal Not Found", " Please Turn ON Location Services  to Check-In / Check Out" + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Only the panels swap, so text typed in Memo stays there until a check-out reads it.
        /// </summary>
        async void btnMemo_Clicked(object sender, EventArgs e)
        {
            try
            {
                stackLabel.IsVisible = false;
                stackMemo.IsVisible = true;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        /// <summary>
        /// The PTO page is pushed modally on top of this page.
        /// </summary>
        async void btnPto_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new PTO());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }

        }

        /// <summary>
        /// MainPage is pushed as another modal on top of this page; this page is not removed from
        /// the stack.
        /// </summary>
        async void btnExit_Clicked(object sender, EventArgs e)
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

        async void btnCheckHours_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Hours());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends flag "8" for the second-shift check-in. It hides the first-shift and second-shift
        /// punch buttons but leaves PTO and Check OT unchanged.
        /// </summary>
        async void BtnCheckIn2T_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Loading..."))
                {

                    bool esConexion = objValidaConexion.ValidaInternet();
                    if (esConexion)
                    {
                        csRastreo objcsRastreo = new csRastreo();
                        string varmsg;
                        varmsg = await objcsRastreo.EnviaUbicacion(_user_id, "8");
                        Respuesta.IsVisible = true;
                        Respuesta.Text = varmsg;

                        btnCheckIn.IsVisible = false;
                        btnCheckOut.IsVisible = false;
                        btnMemo.IsVisible = false;
                        btnCheckIn2T.IsVisible = false;
                        btnCheckOut2T.IsVisible = false;
                        btnMemo2T.IsVisible = false;
                    }
                    else
                    {
                        await DisplayAlert("Uh oh", "Error internet connection", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("GPS Signal Not Found", " Please Turn ON Location Services  to Check-In / Check Out" + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends flag "9" with Memo.Text and hides every punch button except Check In 2nd Shift,
        /// which the "8" state had already hidden.
        /// </summary>
        async void BtnCheckOut2T_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Loading..."))
                {

                    bool esConexion = objValidaConexion.ValidaInternet();
                    if (esConexion)
                    {
                        csRastreo objcsRastreo = new csRastreo();
                        string varmsg;
                        varmsg = await objcsRastreo.EnviaUbicacionMemo(_user_id, "9", Memo.Text);

                        stackLabel.IsVisible = true;
                        stackMemo.IsVisible = false;
                        Respuesta.IsVisible = true;
                        Respuesta.Text = varmsg;

                        btnCheckIn.IsVisible = false;
                        btnCheckOut.IsVisible = false;
                        btnMemo.IsVisible = false;
                        btnPto.IsVisible = false;
                        btnCheckOut2T.IsVisible = false;
                        btnMemo2T.IsVisible = false;
                        btnCheckOT.IsVisible = false;

                    }
                    else
                    {
                        await DisplayAlert("Uh oh", "Error internet connection", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("GPS Signal Not Found", " Please Turn ON Location Services  to Check-In / Check Out" + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends flag "5" with Memo.Text. In the only state that shows Check OT, both memo buttons
        /// are hidden, so the text sent is whatever Memo already holds. Afterwards every punch
        /// button is hidden.
        /// </summary>
        async void BtnCheckOT_Clicked(object sender, EventArgs e)
        {
            try
            {
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Loading..."))
                {

                    bool esConexion = objValidaConexion.ValidaInternet();
                    if (esConexion)
                    {
                        string varmsg;
                        // Flag "5" closes a shift left open from the earlier period. It goes
                        // through EnviaUbicacionTurnoNoche and the page-wide tracker, unlike the
                        // other punches.
                        varmsg = await objcsRastreo.EnviaUbicacionTurnoNoche(_user_id, "5", Memo.Text);

                        stackLabel.IsVisible = true;
                        stackMemo.IsVisible = false;
                        Respuesta.IsVisible = true;
                        Respuesta.Text = varmsg;

                        btnCheckIn.IsVisible = false;
                        btnCheckOut.IsVisible = false;
                        btnMemo.IsVisible = false;
                        btnPto.IsVisible = false;
                        btnCheckOut2T.IsVisible = false;
                        btnMemo2T.IsVisible = false;
                        btnCheckOT.IsVisible = false;

                    }
                    else
                    {
                        await DisplayAlert("Uh oh", "Error internet connection", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("GPS Signal Not Found", " Please Turn ON Location Services  to Check-In / Check Out" + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Same panel swap as btnMemo_Clicked; the text is read later by Check Out 2nd Shift.
        /// </summary>
        async void BtnMemo2T_Clicked(object sender, EventArgs e)
        {
            try
            {
                stackLabel.IsVisible = false;
                stackMemo.IsVisible = true;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Web1 is pushed modally; failures to navigate are shown as an alert.
        /// </summary>
        async void BtnWeb_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Web1());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Settings is pushed modally; failures to navigate are shown as an alert.
        /// </summary>
        async void BtnSettings_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Settings());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

    }
}
