/*
 * Loads the first locally stored user each time the page appears, fills the name, address and
 * company labels and the profile photo, and offers buttons that open modal pages or an inline
 * password panel. The user id read in OnAppearing is stored in _user_id and is what
 * btnPasswordChange_Clicked sends to the API, so a password change depends on OnAppearing having
 * found a user first. Most handlers show any exception message in an alert.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using torreTo.Droid.Data;

namespace torreTo.Droid
{




    public partial class SettingsMgr : ContentPage
    {

        #region Variables

        /// <summary>
        /// Set only in OnAppearing when at least one user row exists; otherwise it stays null and
        /// is still the id passed to API_Password.
        /// </summary>
        public string _user_id { get; set; }
        public string _UserName { get; set; }


        #endregion

        #region Constructor  
        public SettingsMgr()
        {
            InitializeComponent();


        }
        #endregion

        #region Carga usuario
        /// <summary>
        /// Being async void, the page does not wait for this: the labels fill in once the database
        /// and possible API calls finish, and the method reruns on every appearance.
        /// </summary>
        protected override async void OnAppearing()
        {

            List<tblUser> users = await App.Database.GetUsuario();

            // With no rows nothing is set, so the labels keep their XAML values.
            if (users.Count >= 1)
            {

                string userId = users[0].user_id;
                // Joined with two spaces, so nombre "A" and lastname "B" give "A  B".
                string userNombre = users[0].nombre + "  " + users[0].lastname;
                string userDireccion = users[0].direccion;
                string empresa = users[0].empresa;
                
                string fotoNombre = users[0].foto;

                // A user row without a stored photo name falls back to the API, which takes the
                // first record it returns, if any.
                if (String.IsNullOrEmpty(fotoNombre))
                {
                    List<Models.JsonModelResponse_EmpleadosDatos> JsonDatosEmpleado = null;

                    JsonDatosEmpleado = await App.JsonManager.API_EmpleadosDatos(userId);

                    if (JsonDatosEmpleado.Count > 0)
                        fotoNombre = JsonDatosEmpleado[0].foto;


                }



                _user_id = userId;
                _UserName = userNombre;

                UserName.Text = _UserName;
                UserAddress.Text = userDireccion;
                empresa1.Text = empresa;
                // Built by plain concatenation, so if no photo name was found the source is just
                // the base constant.
                foto.Source = JSON.Constants.API_FotoPerfil + fotoNombre;



            }




        }
        #endregion

        #region Salir
        async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Opens Manager as a modal page on top of this one instead of popping this page.
                await Navigation.PushModalAsync(new Manager());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
        #endregion

        #region btnPassword

        async void btnPassword_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only reveals the panel; the change itself happens in btnPasswordChange_Clicked.
                stkpassword.IsVisible = true;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
        #endregion
        #region btnTermsConditions
        async void btnTermsConditions_Clicked(object sender, EventArgs e)
        {
            // Unlike the other handlers, there is no try/catch here, so a failure is not shown in
            // an alert.
            await Navigation.PushModalAsync(new TermsA());
        }
        #endregion
        #region Foto
        async void btnFoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new WebFotoMgr());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
        #endregion

        #region cambiar password

        async void btnPasswordChange_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An empty new password is never sent; otherwise it is sent as typed, with no length
                // or content check here.
                if (String.IsNullOrEmpty(pass1.Text))
                {
                    await DisplayAlert(" Warning !!", "Please type the new password ", "OK");
                }
                else if (pass1.Text == pass2.Text)
                {
                    //llamamos al manager del api
                    await App.JsonManager.API_Password(_user_id, pass1.Text);
                    // Shown whenever the awaited API_Password call does not throw; no response is
                    // inspected here.
                    await DisplayAlert("Password Changed !!", "Next time you login use the new password ", "OK");
                }
                else
                {
                    await DisplayAlert(" Warning !!", "Passwords do not match, Please try again ", "OK");
                }
                // Runs after every branch, so a mismatch also hides the panel and clears the
                // fields, and the user must reopen it to try again.
                stkpassword.IsVisible = false;
                pass1.Text = String.Empty;
                pass2.Text = String.Empty;

                
            }


            catch (Exception ex)
            {
                // An exception skips the reset above, leaving the panel open and both fields
                // filled.
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }


        #endregion


    }
}
