// Stand-in for Plugin.Media.Abstractions.PhotoSize.
namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small
    }
}
