/*
 * Shows the same login web view as Web, but its exit button opens the Check page modally, with any
 * failure shown in an alert.
 */
using System;
using torreTo.Droid.JSON;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Web1 : ContentPage
    {
        public Web1()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            webView.Source = Constants.API_LoginWeb;
        }

        private async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A new page is pushed on each tap, so repeated taps stack further Check pages.
                await Navigation.PushModalAsync(new Check());

            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
    }
}
