/*
 * Loads a fixed web address into a web view each time the page appears, and the exit button opens
 * MainPage modally, showing any error in an alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCompany : ContentPage
    {
        public WebCompany()
        {
            InitializeComponent();      
        }

        protected override async void OnAppearing()
        {
            webView.Source = "https://www.worktime.example/app/empresasV1.php";
        }

        private async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new MainPage());

            }
            catch (Exception ex)
            {
                // Catching here keeps a navigation error from escaping the async void handler.
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
    }
}
