/*
 * Drives a login screen that ties the device to one user. On appearing it fills the user id box
 * from the first locally stored user. On login it checks for empty fields and for a different user
 * id, then needs an internet connection before calling the login API. A successful login stores
 * the returned profile and opens a modal page chosen by the local disclaimer records and the
 * returned role. The other buttons only open informational modal pages, and every handler reports
 * exceptions in an alert.
 */
using System;
using System.Collections.Generic;
using torreTo.Droid.Conexion;
using torreTo.Droid.Data;
using torreTo.Droid.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {

        /// <summary>
        /// Checked on each login attempt, so the API is called only when this reports a connection.
        /// </summary>
        ValidaConexion objValidaConexion = new ValidaConexion();

        public MainPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            
            // Only the first stored row is used to prefill the id; with no rows the entry keeps
            // its current text.
            List<tblUser> lstUserD = await App.Database.GetUsuario();

            if (lstUserD.Count >= 1)
            {
                UserIDEntry.Text = lstUserD[0].user_id;
             
            }

        }

        async void btnLoginHandle_Clicked(object sender, EventArgs e)
        {
            string userIdGuardado = "";



            try
            {

                // Read again here rather than reused from OnAppearing, so a user stored since the
                // page appeared still counts.
                List<tblUser> lstUserD = await App.Database.GetUsuario();

                if (lstUserD.Count >= 1)
                {
                    userIdGuardado = lstUserD[0].user_id;
                }
                else
                {
                    userIdGuardado = "****";
                }



                // Both fields must be filled before any stored-user or network check runs.
                if (UserIDEntry.Text == "" || PasswordEntry.Text == "")
                {
                    await DisplayAlert("ALERT", "Empty DATA ! Try Again", "OK");
                    return;
                }


                // Enforces one user per device: with user "A" stored, entering "B" shows this
                // alert, clears both fields and stops before any network call.
                if (lstUserD.Count >= 1 && UserIDEntry.Text != userIdGuardado)
                {
                    await DisplayAlert("Alert!!!", "Only one user id is accepted per device", "OK");
                    UserIDEntry.Text = string.Empty;
                    PasswordEntry.Text = string.Empty;
                    return; 

                }

                bool statVal = objValidaConexion.ValidaInternet();


                if (statVal)
                {

                    List<JsonModelResponse_Login> lstLogin = null;
                    // An empty result means the credentials were rejected, which falls through to
                    // the wrong-password alert below.
                    lstLogin = await App.JsonManager.API_Login(UserIDEntry.Text, PasswordEntry.Text);


                    if (lstLogin.Count > 0)
                    {

                        string _usuarioId = string.Empty;
                        string _myName = string.Empty;
                        string _myLastname = string.Empty;
                        string _myAdres = string.Empty;
                        string _myCompany = string.Empty;
                        string _myRol = string.Empty;
                        string _myPhoto = string.Empty;

                        // Each pass overwrites the variables, so if the API returns several rows,
                        // only the last row's values are saved and used for routing.
                        foreach (var item in lstLogin)
                        {

                            _usuarioId = item.user_id.ToString();
                            _myName = item.nombre.ToString();
                            _myLastname = item.lastname.ToString();
                            _myAdres = item.direccion.ToString();
                            _myCompany = item.empresa.ToString();
                            _myRol = item.rol.ToString();
                            _myPhoto = item.foto.ToString();

                        }

                        // The profile is saved locally only when a user id came back, which makes
                        // the id check above work on later logins.
                        if (!string.IsNullOrEmpty(_usuarioId))
                        {
                            await App.Database.RegistraUsuario(_usuarioId, _myName, _myLastname, _myAdres, _myCompany, _myRol, _myPhoto);

                        }

                        List<tblUserDisclaimer> statusDisclaimer = await App.Database.GetDisclaimer();



                        // With no disclaimer record the user goes to the Disclaimer page first;
                        // with one or more, the role decides between Check (role "1") and Manager
                        // (any other value).
                        if (statusDisclaimer.Count >= 1)
                        {

                            if (_myRol == "1")
                            {
                                await Navigation.PushModalAsync(new Check());
                            }
                            else
                            {
                                await Navigation.PushModalAsync(new Manager());
                            }


                        }
                        else
                        {
                            await Navigation.PushModalAsync(new Disclaimer());

                        }

                      

                        return;

                    }

                    await DisplayAlert("Uh oh MP1.0", "Error Wrong User or Password!", "OK");
                    return;

                }
                else
                {
                    await DisplayAlert("Uh oh MP2.0", "Error internet connection", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                // Failures from the database, the API call or navigation all end here and show the
                // exception message.
                await DisplayAlert("Uh oh MP6.0", ex.Message, "OK");
            }



        }

        /// <summary>
        /// This handler and the two below differ only in the page they open, and they share the
        /// same alert title on failure.
        /// </summary>
        async void BtnCompany_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new WebCompany());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh MP4.0", ex.Message, "OK");
            }


        }

        async void BtnTermsConditions_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Terms());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh MP4.0", ex.Message, "OK");
            }


        }

        async void BtnHelp_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new tutorial());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh MP4.0", ex.Message, "OK");
            }


        }


    }
}
