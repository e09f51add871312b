// Stand-in for Plugin.Geolocator.CrossGeolocator: the phone's GPS.
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocalizadorEntorno();
    }
}
