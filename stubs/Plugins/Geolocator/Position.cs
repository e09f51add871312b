// Stand-in for Plugin.Geolocator.Abstractions.Position.
namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// The plugin's Position also carries accuracy, speed and heading.
    /// </summary>
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
    }
}
