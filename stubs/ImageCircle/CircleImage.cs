// Stand-in for ImageCircle.Forms.Plugin.Abstractions.CircleImage: an Image that its Android renderer
// would draw as a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
