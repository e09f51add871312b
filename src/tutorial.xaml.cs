/*
 * Plays an embedded YouTube video in a web view set in the constructor; the exit button opens a
 * new MainPage modally and alerts any exception message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    public partial class tutorial : ContentPage
    {
        public tutorial()
        {
            InitializeComponent();
            webView.Source = "https://www.youtube.com/embed/HOzPKf5NhVU";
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
