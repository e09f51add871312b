// Stand-in for Plugin.Connectivity.CrossConnectivity: the connection of this machine.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConectividadMaquina();
    }
}
