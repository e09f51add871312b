/*
 * Shows a payment page for the stored user. When the page appears, it reads the first locally
 * saved user and asks the employer API for that user's records. It then loads a PayPal address
 * into the web view, with the balance added to the end. The exit button opens the Manager page as
 * a modal, and any exception from that is shown in an alert.
 */
using System;
using System.Collections.Generic;
using torreTo.Droid.Data;
using torreTo.Droid.Models;

using Xamarin.Forms;

namespace torreTo.Droid
{
    public partial class Paypal : ContentPage
    {
        public string empleado { get; set; }

        public string empresa { get; set; }

        public Paypal()
        {
            InitializeComponent();

        }

        protected async override void OnAppearing()
        {

            List<tblUser> varSel = await App.Database.GetUsuario();

            // With no stored user there is no account to pay, and the page is left as it is.
            if (varSel.Count == 0)
                return;
            string id = varSel[0].user_id;

            List<JsonModelResponse_Empleador> lstEmpleador = null;
            lstEmpleador = await App.JsonManager.API_Empleador(id);


            string usuario = string.Empty;
            string nombre = string.Empty;
            string apellido = string.Empty;
            string num_edificios = string.Empty;
            string company = string.Empty;
            string num_empleados = string.Empty;
            string balance = string.Empty;

            // Each record overwrites the same locals, so only the last record's values remain.
            // With an empty list, balance stays empty.
            foreach (JsonModelResponse_Empleador empleador in lstEmpleador)
            {
                usuario = empleador.user_id.ToString();
                nombre = empleador.nombre.ToString();
                apellido = empleador.lastname.ToString();
                num_edificios = empleador.numEdificios.ToString();
                company = empleador.empresa.ToString();
                num_empleados = empleador.numEmpleados.ToString();
                balance = empleador.balance.ToString();


            }

            empleado = varSel[0].user_id;
            company = varSel[0].empresa;


            // The balance text becomes the last path segment, so a balance of 25 makes the address
            // end in "/25".
            webView.Source = ("https://paypal.me/torreto/" + balance);

        }
        private async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If this navigation throws, the user sees the exception message in an alert
                // instead of the app failing.
                await Navigation.PushModalAsync(new Manager());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

       

    }
}
