// Does Android's part for the app: points it at the back end given as the argument (default
// http://127.0.0.1:5080/), launches MainActivity as Android would, then runs the main thread's
// looper, which is the text screen.
using Android.App;
using Android.OS;
using torreTo.Droid;
using torreTo.Droid.JSON;

string servidor = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
if (!servidor.EndsWith("/"))
    servidor += "/";
Constants.Api_Host = servidor;
Constants.API_FotoPerfil = servidor + "torreTo/photos/";
Constants.API_RegistraFoto = servidor + "torreTo/registraperfilUserXX.php?";

new Instrumentation().CallActivityOnCreate(new MainActivity(), null);
Looper.Loop();
