/*
 * Shows a web view that loads a PDF through an embedded online document viewer, with an exit
 * button that opens a new MainPage modally and alerts any exception message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Terms : ContentPage
    {
        public Terms()
        {
            InitializeComponent();
            try
            {
                webView.Source = "https://docs.google.com/gview?embedded=true&url=https://www.product.example/docs/img/Document.pdf";
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so this alert is started without waiting for it.
                DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }
        private async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new MainPage());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

    }
}
