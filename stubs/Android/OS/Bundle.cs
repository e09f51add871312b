// Stand-in for Android.OS.Bundle (Mono.Android): the saved state handed to an activity; none is kept here.
namespace Android.OS
{
    public sealed class Bundle
    {
    }
}
