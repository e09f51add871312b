/*
 * Shows the stored user's profile on a settings page and handles the page's buttons. When the page
 * appears, it reads the local user record and fills the labels and the profile image. If the
 * stored photo name is empty, it first fetches the photo name from the employee API. The user id
 * kept here is what the password change sends. One button reveals the password panel and another
 * submits it; the remaining buttons open modal pages.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torreTo.Droid.JSON;
using torreTo.Droid.Data;
using torreTo.Droid.Models;

namespace torreTo.Droid
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Settings : ContentPage
	{
		public string _user_id
		{
			get;
			set;
		}
		public string _UserName
		{
			get;
			set;
		}

		public Settings()
		{
			InitializeComponent();
		}

		protected override async void OnAppearing()
		{
			var info = await App.Database.GetUsuario();

			// Only the first stored user is read. With no rows, the labels keep their defaults and
			// _user_id is never set.
			if (info.Count >= 1)
			{
				var userId = info[0].user_id;
				var userNombre = info[0].nombre + "  " + info[0].lastname;
				string userDireccion = info[0].direccion;
				string empresa = info[0].empresa;
				string fotoNombre = info[0].foto;

				if(String.IsNullOrEmpty(fotoNombre)) 
				{
					List<JsonModelResponse_EmpleadosDatos> _jsonResponse = null;

					_jsonResponse = await App.JsonManager.API_EmpleadosDatos(userId);

					// If the API returns no rows, fotoNombre stays empty and the image source is
					// just the prefix constant.
					if (_jsonResponse.Count > 0)
						fotoNombre = _jsonResponse[0].foto;
				}

				// btnPasswordChange_Clicked reads _user_id, so it only holds a value once this
				// method has run to here.
				_user_id = userId;
				_UserName = userNombre;
				UserName.Text = _UserName;
				UserAddress.Text = userDireccion;
				empresa1.Text = empresa;
				// The file name is appended straight onto the API_FotoPerfil prefix, with no
				// separator added.
				foto.Source = Constants.API_FotoPerfil + fotoNombre;
			}
		}

		private async void BtnExit_Clicked(object sender, EventArgs e)
		{
			try
			{
				await Navigation.PushModalAsync(new Check());
			}
			catch (Exception error)
			{
				await DisplayAlert("Uh oh", error.Message, "OK");
			}
		}

		private async void btnPassword_Clicked(object sender, EventArgs e)
		{
			try
			{
				// This only shows the panel. Validation and sending happen in
				// btnPasswordChange_Clicked.
				stkpassword.IsVisible = true;
			}
			catch (Exception error)
			{
				await DisplayAlert("Uh oh", error.Message, "OK");
			}

		}

		private async void btnTermsConditions_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushModalAsync(new TermsA());
		}

		private async void btnFoto_Clicked(object sender, EventArgs e)
		{
			try
			{
				await Navigation.PushModalAsync(new WebFoto());
			}
			catch (Exception error)
			{
				await DisplayAlert("Uh oh", error.Message, "OK");
			}

		}

		private async void btnPasswordChange_Clicked(object sender, EventArgs e)
		{
			try
			{
				// An empty new password is never sent.
				if(string.IsNullOrEmpty(pass1.Text))
				{
					await DisplayAlert(" Warning !!", "Please type the new password ", "OK");
				}
				else if(pass1.Text == pass2.Text)
				{
					await App.JsonManager.API_Password(_user_id, pass1.Text);

					await DisplayAlert("Password Changed !!", "Next time you login use the new password ", "OK");
				}
				else
				{
					await DisplayAlert(" Warning !!", "Passwords do not match, Please try again ", "OK");
				}

				// Runs on every path, so the password panel always closes and both entries are
				// cleared after any attempt.
				stkpassword.IsVisible = false;
				pass1.Text = string.Empty;
				pass2.Text = string.Empty;
			}
			catch (Exception error)
			{
				await DisplayAlert("Uh oh", error.Message, "OK");
			}
		}
	}
}
