// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms' Android platform: makes the calling thread the
// main thread and gives Device its platform services.
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal static HiloPrincipal Hilo { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Hilo = new HiloPrincipal();
            System.Threading.SynchronizationContext.SetSynchronizationContext(Hilo);
            Device.PlatformServices = new ServiciosPlataforma(Hilo);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
        }
    }
}
