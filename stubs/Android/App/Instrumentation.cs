// Stand-in for Android.App.Instrumentation (Mono.Android): what Android does to start an activity.
// The app's own folder (Environment.SpecialFolder.Personal) exists before it starts, as on a phone.
using System;
using System.IO;
using Android.OS;

namespace Android.App
{
    public class Instrumentation
    {
        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            activity.Crear(icicle);
        }
    }
}
