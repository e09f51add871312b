/*
 * Fills the manager's dashboard and routes its buttons to other pages. OnAppearing reads the first
 * locally stored user into the header labels and the photo. If no photo is stored locally, it gets
 * one from the employee-data API. It then calls the employer API with the _user_id it stored and
 * writes status, office and employee counts, due date and balance into the value labels. Each
 * button handler opens another page as a modal and shows any exception in an alert.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Plugin.Geolocator;
using torreTo.Droid.JSON;
using torreTo.Droid.Data;
using torreTo.Droid.Models;
using Acr.UserDialogs;
using Xamarin.Forms.PlatformConfiguration;

namespace torreTo.Droid
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Manager : ContentPage
	{
        /// <summary>
        /// Assigned only in OnAppearing when a local user exists, and read by the employer call
        /// that follows it on the same pass.
        /// </summary>
        public string _user_id { get; set; }
        public string _UserName { get; set; }

        public Manager()
		{
			InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Only the first record is read, so when the list is empty the header stays unchanged
            // and _user_id keeps its previous value.
            List<tblUser> ListUser = await App.Database.GetUsuario(); // Obtener datos del usuario para saber si existe o no.

            if (ListUser.Count >= 1)
            {
                string userId = ListUser[0].user_id;
                // The display name is nombre and lastname joined by a single space.
                string userNombre = ListUser[0].nombre + " " + ListUser[0].lastname;
                string empresa = ListUser[0].empresa;
                string foto = ListUser[0].foto;


                // With no photo saved locally, the file name comes from the first API record for
                // this user; an empty list leaves it empty.
                if (String.IsNullOrEmpty(foto))
                {
                    List<JsonModelResponse_EmpleadosDatos> jsonEmpleadoDatos = null;

                    jsonEmpleadoDatos = await App.JsonManager.API_EmpleadosDatos(userId);

                    if (jsonEmpleadoDatos.Count > 0)
                        foto = jsonEmpleadoDatos[0].foto;
                }

                _user_id = userId;
                _UserName = userNombre;
                nombre.Text = _UserName;
                this.empresa.Text = empresa;
                // The image source is the Constants.API_FotoPerfil prefix with the file name
                // appended. An empty file name leaves just the prefix.
                foto = Constants.API_FotoPerfil + foto;
                this.foto.Source = foto;
            }

            List<JsonModelResponse_Empleador> jsonListaEmpleador = null;

            // Runs whether or not a local user was found, so on a first appearance with no user
            // the argument is null.
            jsonListaEmpleador = await App.JsonManager.API_Empleador(_user_id);

            if (jsonListaEmpleador.Count > 0)
            {
                string user_id = string.Empty, nombre = string.Empty, last = string.Empty, _numEdificios = string.Empty, _empresa = string.Empty, _numEmpleados = string.Empty, _dueDate = string.Empty, _balance = string.Empty;

                // Each record overwrites the same labels, so with several records the page ends up
                // showing the last one. With two records, for example, the counts, due date and
                // balance all come from the second.
                foreach (JsonModelResponse_Empleador empleador in jsonListaEmpleador)
                {
                    user_id = empleador.user_id.ToString();
                    nombre = empleador.nombre.ToString();
                    last = empleador.lastname.ToString();
                    _numEdificios = empleador.numEdificios.ToString();
                    _empresa = empleador.empresa.ToString();
                    _numEmpleados = empleador.numEmpleados.ToString();


                    // This fixed text is set only when the API returned at least one record.
                    // Otherwise the label keeps its XAML value.
                    statusValor.Text = "Active Employer";
                    numOfficeValor.Text = _numEdificios;
                    numEmployeesValor.Text = _numEmpleados;
                    dueDateValor.Text = empleador.dueDate.ToString();
                    balanceValor.Text = empleador.balance.ToString();
                }

            }
        }
        private async void BtnCheckHours_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Each navigation handler follows the same pattern: push a new page instance
                // modally, and on failure show the exception message in an alert tagged with a
                // distinct title.
                await Navigation.PushModalAsync(new CheckEmployee());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh 1.0", ex.Message, "OK");
            }
        }
        private async void BtnExit_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Exit does not pop this page. It pushes a fresh MainPage modally on top of it.
                await Navigation.PushModalAsync(new MainPage());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh 2.0", ex.Message, "OK");
            }
        }

        private async void BtnWeb_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Web());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh 3.0", ex.Message, "OK");
            }
        }

        private async void BtnEdificios_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new CheckBuildings());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh 4.0", ex.Message, "OK");
            }
        }


        private async void BtnEmpl_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Employees());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh 5.0", ex.Message, "OK");
            }
        }

        private async void BtnSettings_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new SettingsMgr());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh 6.0", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one discards the exception.
        /// </summary>
        private async void BtnPagar_Clicked(System.Object sender, System.EventArgs e)
        {

            try
            {
                await Navigation.PushModalAsync(new Paypal());
            }
            catch (Exception)
            {
                // Any failure opening the payment page shows this fixed payment notice instead of
                // the error.
                await DisplayAlert("Notice!", "For the moment we don't accept payments through the mobile app we apologize for the inconvenience. Please pay your account in www.shiftclock.example", "OK");
            }

        }
    }
}
