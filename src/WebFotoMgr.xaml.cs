/*
 * On appearing, the page loads the first stored user into its properties. The camera or picker
 * handlers put the chosen photo into the shared file field, preview it and show the OK stack. The
 * OK handler reads that photo's bytes and posts them as multipart form data with the user, empresa
 * and extension in the query string. Only on a success status does it save the new photo name back
 * to the local user record. A photo must be chosen first, and OnAppearing must have filled the
 * user fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Linq;

using torreTo.Droid.JSON;
using torreTo.Droid.Data;

using Plugin.Media;
using Plugin.Media.Abstractions;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torreTo.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebFotoMgr : ContentPage
    {
        MediaFile _fotoFile;
        /// <summary>
        /// Holds the latest photo from either the camera or the picker, and the upload reads it.
        /// </summary>
        private MediaFile file;
        public string empleado { get; set; }
        public string nombre { get; set; }
        public string lastname { get; set; }
        public string direccion { get; set; }
        public string empresa { get; set; }
        public string rol { get; set; }
        public string fotoByte { get; set; }
        public string fotoPath { get; set; }
        public string fotoTipo { get; set; }
        /// <summary>
        /// Starts as the stored photo name and becomes the new photo's file name once one is
        /// chosen.
        /// </summary>
        public string fotoName { get; set; }



        public WebFotoMgr()
        {
            InitializeComponent();
        }


        protected override async void OnAppearing()
        {
            List<tblUser> UsuarioData;
            // Only the first record is read, so at least one user must be stored; indexing an
            // empty list throws.
            UsuarioData = await App.Database.GetUsuario();

            empleado = UsuarioData[0].user_id;
            nombre = UsuarioData[0].nombre;
            lastname = UsuarioData[0].lastname;
            direccion = UsuarioData[0].direccion;
            empresa = UsuarioData[0].empresa;
            rol = UsuarioData[0].rol;
            fotoName = UsuarioData[0].foto;

        }
        async void BtnExit_Clicked(System.Object sender, System.EventArgs e)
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


        async void TakePictureButton_Clicked(object sender, EventArgs e)
        {
            // Must run before the availability flags below are read.
            await CrossMedia.Current.Initialize();


            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No camera", "No camera available", "OK");
                return;
            }

            // Kept in the page's file, as a picked photo is, so Select Picture uploads it.
            file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                SaveToAlbum = true,
                Name = "test.jpg"
            });

            // Null when the user cancels the camera.
            if (file == null)
                return;
            // Splitting on both separators gives the last path segment, e.g.
            // "/storage/Pictures/test.jpg" gives "test.jpg" and then fotoTipo "jpg". A name with
            // no dot makes fotoTipo the whole name.
            fotoName = file.Path.Split('\\').LastOrDefault().Split('/').LastOrDefault();
            fotoTipo = fotoName.Split('.').LastOrDefault();

            // The lambda opens a new stream from the file each time the image is loaded.
            Image1.Source = ImageSource.FromStream(() =>
            {

                return file.GetStream();

            });
            stkOk.IsVisible = true;
        }

        async void UploadPictureButton_Clicked(object sender, EventArgs e)
        {

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }

            // Small shrinks the picked image; the camera capture sets no size.
            file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Small
            });

            // Null when the user cancels the picker.
            if (file == null)
                return;

            // Hidden only once a photo is picked, so a cancelled pick leaves it to pick again.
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
        /// Copies from the stream's current position to its end. The input is not disposed here;
        /// the caller's using block does that.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
        async void btnOk_Clicked(System.Object sender, System.EventArgs e)
        {
            // Both are hidden before the upload to stop a second submit. Taking or picking a new
            // photo shows stkOk again.
            UploadPictureButton.IsVisible = false;
            stkOk.IsVisible = false;

            using HttpClient httpClient = new HttpClient();
            using var form = new MultipartFormDataContent();

            try
            {

                byte[] imagen;
                // If no photo was chosen, file is null and the error reaches the catch alert.
                using (var stream = file.GetStream())
                    imagen = ReadFully(stream);

                // For example, "user=7&empresa=A&tipo=jpg" is appended directly to the constant,
                // so the constant must end where the query starts.
                var data = "user=" + empleado + "&empresa=" + empresa + "&tipo=" + fotoTipo;
                // string.Format replaces any {0} in the combined text with an empty string.
                var uri = new Uri(string.Format(Constants.API_RegistraFoto + data, string.Empty));


                // The field name and the full device path, used as the file name, are sent wrapped
                // in literal quote characters.
                form.Add(new ByteArrayContent(imagen), "\"file\"", "\"" + file.Path + "\"");

                var response = await httpClient.PostAsync(uri, form);

                var content = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {

                    // The other fields are saved again as they were loaded; only the photo name
                    // changes.
                    await App.Database.ActualizaUsuario(empleado, nombre,lastname,direccion,empresa,rol,fotoName);

                    await DisplayAlert("Photo", " photo updated", "OK");
                }
                else
                {

                    await DisplayAlert("Ups Photo", "No photo updated", "OK");

                }



            }
            catch (Exception ex)
            {
                // Network, stream and null-file failures all end up in this alert.
                await DisplayAlert("Photo", ex.Message, "OK");
            }

        }


    }
}
