/*
 * Lets the user take or pick a photo, previews it, and on confirmation posts it as multipart form
 * data to a photo-registration endpoint, then saves the new photo name in the local user record.
 * OnAppearing loads the first stored user into the page's string properties. The camera and picker
 * handlers set the shared `file`, `fotoName` and `fotoTipo` and show the stkOk panel.
 * btnOk_Clicked reads `file` and those properties, so one of the two handlers must have produced a
 * photo first, and a later photo replaces the earlier one in `file`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using torreTo.Droid.JSON;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebFoto : ContentPage
    {
        public string empleado { get; set; }
        public string nombre { get; set; }
        public string lastname { get; set; }
        public string direccion { get; set; }
        public string empresa { get; set; }
        public string rol { get; set; }
        public string fotoByte { get; set; }
        public string fotoPath { get; set; }
        public string fotoTipo { get; set; }
        public string fotoName { get; set; }

        Plugin.Media.Abstractions.MediaFile _fotoFile;
        //Otros datos necesarios

        Plugin.Media.Abstractions.MediaFile file;


        public WebFoto()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Runs each time the page is shown and reads lstUser[0], so at least one stored user must
        /// exist; an empty list throws inside this async void method.
        /// </summary>
        protected override async void OnAppearing()
        {

            List<Data.tblUser> lstUser = await App.Database.GetUsuario();
            empleado = lstUser[0].user_id;
            nombre = lstUser[0].nombre;
            lastname = lstUser[0].lastname;
            direccion = lstUser[0].direccion;
            empresa = lstUser[0].empresa;
            rol = lstUser[0].rol;
            fotoName = lstUser[0].foto;

        }
        async void BtnExit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushModalAsync(new Settings());
            }
            catch (Exception ex)
            {
                await DisplayAlert("Uh oh", ex.Message, "OK");
            }
        }

        async void TakePictureButton_Clicked(object sender, EventArgs e)
        {
            await Plugin.Media.CrossMedia.Current.Initialize();
            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable ||
                    !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No camera", "No camera available", "OK");
                return;
            }

            // Kept in the page's file, as a picked photo is, so Select Picture uploads it.
            file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                Name = "test.jpg"
            });

            if (file == null)
                return;
            // The name is the last segment after splitting on both backslash and slash, so
            // "/storage/x/test.jpg" gives "test.jpg" and fotoTipo becomes "jpg"; a name with no
            // dot makes fotoTipo the whole name.
            fotoName = file.Path.Split('\\').LastOrDefault().Split('/').LastOrDefault();
            fotoTipo = fotoName.Split('.').LastOrDefault();
            // The factory reopens the file's stream each time the image source loads it.
            Image1.Source = ImageSource.FromStream(() =>
            {
                return file.GetStream();
            });
            stkOk.IsVisible = true;

        }

        async void UploadPictureButton_Clicked(object sender, EventArgs e)
        {
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(
                new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small

                });

            if (file == null)
                return;
            // Hiding the picker button means only one photo can be picked per page visit unless
            // something else shows it again.
            UploadPictureButton.IsVisible = false;

            _fotoFile = file;
            fotoName = file.Path.Split('\\').LastOrDefault().Split('/').LastOrDefault();

            fotoTipo = fotoName.Split('\\').LastOrDefault().Split('.').LastOrDefault();

            Image1.Source = ImageSource.FromStream(() =>
            {
                return file.GetStream();
            });
            stkOk.IsVisible = true;
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a new array.
        /// </summary>
        public static byte[] ReadFully(System.IO.Stream input)
        {
            using (var ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Both the picker button and the confirm panel are hidden before the upload and are not
        /// shown again here, even when the upload fails.
        /// </summary>
        async void btnOk_Clicked(object sender, EventArgs e)
        {

            UploadPictureButton.IsVisible = false;
            stkOk.IsVisible = false;

            using var httpClient = new HttpClient();

            using var content = new MultipartFormDataContent();

            try
            {
                byte[] imagen;
                using (var stream = file.GetStream())
                    imagen = ReadFully(stream);

                // The query string is appended directly to the constant, so that constant must
                // already end where "user=" can follow, for example with "?".
                string urlRegistraFoto = Constants.API_RegistraFoto + "user=" + empleado + "&empresa=" + empresa + "&tipo=" + fotoTipo;

                // string.Format replaces any {0} placeholder in the URL with an empty string.
                var uri = new Uri(string.Format(urlRegistraFoto, string.Empty));

                // The part is named "file" and its file name is the full device path, quoted.
                content.Add(new ByteArrayContent(imagen), "\"file\"", "\"" + file.Path + "\"");
                var response = await httpClient.PostAsync(uri, content);

                var resultStr = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    // The local record is rewritten with the fields loaded in OnAppearing plus the
                    // new fotoName.
                    await App.Database.ActualizaUsuario(empleado, nombre, lastname, direccion, empresa, rol, fotoName);


                    await DisplayAlert("Photo", " photo updated", "OK");

                    return;
                }
                else {
                    await DisplayAlert("Ups Photo", "No photo updated", "OK");
                    return;
                }

            }
            catch (Exception ex)
            {
                // Covers failures in reading, formatting the URI or posting, including a null
                // `file` when no photo was taken or picked.
                await DisplayAlert("Photo", ex.Message, "OK");

            }
        }
    }
}
