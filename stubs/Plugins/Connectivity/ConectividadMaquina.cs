// Stand-in for Plugin.Connectivity's Android code: asks this machine's network interfaces, and tries
// the host for real.
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    internal sealed class ConectividadMaquina : IConnectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public async Task<bool> IsReachable(string host, int msTimeout = 5000)
        {
            try
            {
                using (var ping = new Ping())
                    return (await ping.SendPingAsync(host, msTimeout)).Status == IPStatus.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (Uri.TryCreate(host, UriKind.Absolute, out Uri direccion))
                host = direccion.Host;
            try
            {
                using (var cliente = new TcpClient())
                using (var espera = new CancellationTokenSource(msTimeout))
                {
                    await cliente.ConnectAsync(host, port, espera.Token);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
