/*
 * Each time it appears, the page reads the stored user's company from the local database, shows it
 * in a label, fetches that company's buildings from the API and binds them to the list. The exit
 * button opens the manager page modally and reports any navigation error in an alert.
 */
using System;

using torreTo.Droid.Data;
using torreTo.Droid.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBuildings : ContentPage
    {
        public string empresa { get; set; }
        public string cveEdificio { get; set; }
        public string[] edificioCve = new string[30];
        


        public CheckBuildings()
        {
            InitializeComponent();




        }
        protected override async void OnAppearing()
        {
            var lstUser = await App.Database.GetUsuario();

            // Only the first stored user record supplies the company.
            empresa = lstUser[0].empresa;

            empresa1.Text = empresa;
            var edificios_empresa = await App.JsonManager.API_Edificio(empresa);

            if (edificios_empresa.Count > 0)
            {
                foreach (var edificio in edificios_empresa)
                {
                    // The list is bound to the whole result, and it keeps its previous items when
                    // the API returns no buildings.
                    lista.ItemsSource = edificios_empresa;
                }
            }
        }
        private async void BtnExit_Clicked(object sender, EventArgs e)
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
