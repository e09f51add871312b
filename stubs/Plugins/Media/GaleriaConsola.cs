// Stand-in for Plugin.Media's Android code: the phone has no camera, and its gallery is standard
// input: one line, the picture's path (an empty line cancels).
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    internal sealed class GaleriaConsola : IMedia
    {
        public bool IsCameraAvailable => false;
        public bool IsTakePhotoSupported => false;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) =>
            Task.FromException<MediaFile>(new NotSupportedException("No camera"));

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            Console.WriteLine("[gallery] path of the picture (empty to cancel):");
            string ruta = await Task.Run(() => Console.In.ReadLine());
            return string.IsNullOrWhiteSpace(ruta) ? null : new MediaFile(ruta.Trim());
        }
    }
}
