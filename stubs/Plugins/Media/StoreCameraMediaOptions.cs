// Stand-in for Plugin.Media.Abstractions.StoreCameraMediaOptions.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// The plugin's options also set directory and camera.
    /// </summary>
    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public string Name { get; set; }
    }
}
