// Stand-in for Android.Runtime.ResourceIdManager (Mono.Android): there are no library resources to renumber.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
