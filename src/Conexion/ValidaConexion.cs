using System;
using Plugin.Connectivity;
using System.Threading.Tasks;
using torreTo.Droid.JSON;

namespace torreTo.Droid.Conexion
{
    /// <summary>
    /// Esta clase es la encargada de verificar la conexión a internet
    /// </summary>
    public class ValidaConexion
    {
        public ValidaConexion()
        {

        }

        public bool ValidaInternet()
        {
            try
            {
                var connected = true;
                connected = CrossConnectivity.Current.IsConnected ? true : false;
                return connected;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<bool> ValidaIP()
        {
            try
            {
                var ip = true;
                var ips = await CrossConnectivity.Current.IsReachable(Constants.IP, 5000);
                ip = ips ? true : false;
                return ip;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<bool> ValidaHost()
        {
            var host = true;
            try
            {
                var hosts = await CrossConnectivity.Current.IsRemoteReachable(Constants.Host, int.Parse(Constants.IP_Port), 5000);
                host = hosts ? true : false;
                return host;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
