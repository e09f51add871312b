/*
 * Shows one company's employees and the details of whichever one is picked. Each time the page
 * appears, it reads the company from the first locally stored user, fetches that company's
 * employees and fills the picker and the parallel id array. Picking an employee looks up its id by
 * picker index, fetches the details and shows status, hire date, building and photo. The exit
 * button opens a new Manager page modally.
 */
using System;
using System.Collections.Generic;
using torreTo.Droid.Data;
using torreTo.Droid.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Employees : ContentPage
    {
        public Employees()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Taken from the first stored user row in OnAppearing and passed to the employee list
        /// request.
        /// </summary>
        public string empresa { get; set; }
        /// <summary>
        /// Id of the employee selected most recently, looked up from empleadoCve by picker index.
        /// </summary>
        public string cveEmpleado { get; set; }

        public string[] empleadoCve = new string[160];

        /// <summary>
        /// The picker is emptied each time the page appears, then the picker and id array are both
        /// filled from index 0.
        /// </summary>
        protected override async void OnAppearing()
        {
            List<tblUser> user = await App.Database.GetUsuario();
            empresa = user[0].empresa;
            empresaValor.Text = empresa;
            List<JsonModelResponse_EmpleadosIni> Empleados = null;
            Empleados = await App.JsonManager.API_EmpleadosIni(empresa);
            empleado.Items.Clear();
            if (Empleados.Count > 0)
            {
                int i = 0;
                foreach (var itemEmpleado in Empleados)
                {
                    empleado.Items.Add(itemEmpleado.apellido+" "+itemEmpleado.nombre);
                    if (i >= empleadoCve.Length)
                    {
                        // Grows to twice the length plus one, so a 161st employee (i = 160) turns
                        // the 160 slots into 321.
                        Array.Resize(ref empleadoCve, empleadoCve.Length * 2 + 1);
                    }
                    // empleadoCve holds ids in the same order as the picker items, so picker index
                    // i maps to empleadoCve[i]; that order must not change.
                    empleadoCve[i] = itemEmpleado.id;
                    i++;
                }
            }
            
        }

        private async void Empleado_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = empleado.SelectedIndex;
            // SelectedIndex is -1 when nothing is picked, for example right after the items are
            // cleared.
            if (selectedIndex > -1)
            {
                cveEmpleado = empleadoCve[selectedIndex];
                List<JsonModelResponse_EmpleadosDatos> EmpleadosDatos = null;
                EmpleadosDatos = await App.JsonManager.API_EmpleadosDatos(cveEmpleado);
                if (EmpleadosDatos.Count > 0)
                {
                    string fotoNombre = string.Empty;
					// If several detail records come back, the last one's values are what stay on
					// screen.
					foreach (var itemUser in EmpleadosDatos)
					{
                        statusValor.Text = itemUser.activo.ToString();
                        ingresoValor.Text = itemUser.ingreso.ToString();
                        edificioValor.Text = itemUser.edificio.ToString();
                        fotoNombre = itemUser.foto.ToString();
                        // The photo URL is the profile photo base constant with the file name
                        // appended.
                        foto.Source = JSON.Constants.API_FotoPerfil + fotoNombre;
					}
                }
            }
        }

        private async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                Page BackPage = new Manager();
				await Navigation.PushModalAsync(BackPage);
            }
            catch (Exception ex)
            {
				// Any navigation error is shown in an alert with its message.
				await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
    }
}
