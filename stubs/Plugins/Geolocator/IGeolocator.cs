// Stand-in for Plugin.Geolocator.Abstractions.IGeolocator.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        /// <summary>
        /// The plugin's method also takes a cancellation token.
        /// </summary>
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }
}
