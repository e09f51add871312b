// Stand-in for Plugin.Connectivity.Abstractions.IConnectivity.
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// The plugin's interface also reports connection types and their changes.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }

        Task<bool> IsReachable(string host, int msTimeout = 5000);

        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}
