// Stand-in for Android's main thread: a SynchronizationContext whose queue the thread that owns it
// pumps, counting the async void handlers that are still running.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class HiloPrincipal : SynchronizationContext
    {
        readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        int manejadores;

        public Thread Hilo { get; } = Thread.CurrentThread;

        /// <summary>Nothing queued and no async void handler running.</summary>
        public bool Ocioso => cola.Count == 0 && Volatile.Read(ref manejadores) == 0;

        public override void Post(SendOrPostCallback d, object state) => cola.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref manejadores);

        public override void OperationCompleted() => Interlocked.Decrement(ref manejadores);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the queued work on the calling thread until <paramref name="hasta"/> holds.</summary>
        public void Bombear(Func<bool> hasta)
        {
            SetSynchronizationContext(this);
            while (!hasta())
            {
                if (cola.TryTake(out Action trabajo, 20))
                    trabajo();
            }
        }
    }
}
