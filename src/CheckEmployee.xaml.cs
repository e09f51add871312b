using ImageCircle.Forms.Plugin.Abstractions;
using System;
using System.Collections.Generic;
using torreTo.Droid.Data;
using torreTo.Droid.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckEmployee : ContentPage
    {
        public string empresa { get; set; }

        public string cveEdificio { get; set; }

        /// <summary>
        /// Holds building keys in the same order as the picker's items, so a picker index maps
        /// straight to its key. It is made anew with room for every building each time the page
        /// appears.
        /// </summary>
        public string[] edificioCve = new string[30];

        public CheckEmployee()
        {
            InitializeComponent();
        }

        protected async    override   void OnAppearing()
        {
            List<tblUser> _user = await App.Database.GetUsuario();
            empresa = _user[0].empresa;

            empresa1.Text = empresa;

            List<JsonModelResponse_Edificio> _edificios = null;

            _edificios = await App.JsonManager.API_Edificio(empresa);

            // The picker is emptied first, so returning to this page lists each building once.
            edificio.Items.Clear();
            edificioCve = new string[_edificios.Count];
            if (_edificios.Count > 0)
            {
                int id = 0;
                foreach (var ed in _edificios)
                {
                    // Address and key are added together at the same index, and the key array must
                    // stay in step with the picker items.
                    edificio.Items.Add(ed.direccion);
                    edificioCve[id] = ed.edificio;
                    id++;
                }
            }
        }

        async void Edificio_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = edificio.SelectedIndex;
            // SelectedIndex is -1 when nothing is chosen, so no request is sent then.
            if (index > -1)
            {
                // The index is only valid here because it was filled at the same position as the
                // picker item.
                cveEdificio = edificioCve[index];

                List<JsonModelResponse_Empleados> _empleados = null;

                _empleados = await App.JsonManager.API_Empleados(empresa, cveEdificio);
                // Clearing the source first makes the list rebind even when the new list replaces
                // an earlier one.
                lista.ItemsSource = null;
                lista.ItemsSource = _empleados;
            }

        }

        async private void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Manager());

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }

        }


    }
}
