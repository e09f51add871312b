// Stand-in for Plugin.Media.Abstractions.PickMediaOptions.
namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// The plugin's options also set compression and size.
    /// </summary>
    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }
}
