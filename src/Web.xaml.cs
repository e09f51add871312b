/*
 * Shows a login web page in a web view and, when the exit button is tapped, opens the Manager page
 * modally, reporting any navigation failure in an alert.
 */
using System;
using torreTo.Droid.JSON;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Web : ContentPage
    {
        public Web()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Set on every appearance, so coming back to this page reloads the login address.
            webView.Source = Constants.API_LoginWeb;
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
