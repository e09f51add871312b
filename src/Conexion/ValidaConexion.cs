/*
 * Answers three connectivity questions for the app, each a thin wrapper over the shared
 * CrossConnectivity instance: whether any network is up, whether the configured IP answers within
 * five seconds, and whether the configured host answers on its configured port. Only the host
 * check turns a failure into false; the other two let exceptions reach the caller.
 */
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

        /// <summary>
        /// Reports only that the device has an active network, not that the server can be reached.
        /// </summary>
        public bool ValidaInternet()
        {
            try
            {
                return CrossConnectivity.Current.IsConnected;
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
                return await CrossConnectivity.Current.IsReachable(Constants.IP, 5000);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<bool> ValidaHost()
        {
            try
            {
                // IP_Port is parsed on each call; a value that is not a number throws
                // FormatException inside the try and so returns false, just as an unreachable host
                // does.
                return await CrossConnectivity.Current.IsRemoteReachable(Constants.Host, int.Parse(Constants.IP_Port), 5000);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
