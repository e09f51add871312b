// Stand-in for Plugin.Geolocator's Android code: the GPS fix is read from the environment variable
// GEO_FIX ("latitude,longitude"); without one the phone has no signal and the call fails.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    internal sealed class GeolocalizadorEntorno : IGeolocator
    {
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            string[] fix = (Environment.GetEnvironmentVariable("GEO_FIX") ?? "").Split(',');
            if (fix.Length != 2
                || !double.TryParse(fix[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double latitud)
                || !double.TryParse(fix[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double longitud))
            {
                return Task.FromException<Position>(new InvalidOperationException("No GPS fix"));
            }
            return Task.FromResult(new Position { Latitude = latitud, Longitude = longitud });
        }
    }
}
