// Stand-in for the platform services that Xamarin.Forms' Android platform gives Device: the main
// thread, timers and the loaded assemblies. Nothing is drawn, so sizes are plain numbers.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class ServiciosPlataforma : IPlatformServices
    {
        readonly HiloPrincipal hilo;

        public ServiciosPlataforma(HiloPrincipal hilo)
        {
            this.hilo = hilo;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != hilo.Hilo;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => hilo.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer reloj = null;
            reloj = new Timer(_ => hilo.Post(__ =>
            {
                if (!callback())
                    reloj.Dispose();
            }, null), null, interval, interval);
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every named size is 14 here; the real Android services return a different size for each
        /// NamedSize.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>
        /// Throws, so starting an animation throws here; the real services return a ticker that
        /// drives animations.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException("No animations on the text screen");

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => new AlmacenAislado();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }
}
