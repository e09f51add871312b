// Stand-in for Android.App.Activity (Mono.Android): the screen Android creates and starts.
using Android.OS;

namespace Android.App
{
    public class Activity
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void Crear(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}
