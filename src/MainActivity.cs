/*
 * Launcher activity that starts the app: Xamarin.Forms and the dialog plugin are initialised with
 * this activity before App is created and loaded, as Forms requires.
 */
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace torreTo.Droid
{
    [Activity(Label = "Time Beagle", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            LoadApplication(new App());
        }
    }
}
