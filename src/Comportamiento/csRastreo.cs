using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using torreTo.Droid.Data;

namespace torreTo.Droid.Comportamiento
{
    /// <summary>
    /// Sends the punches and the background positions: the GPS position goes to the server with its
    /// flag, then the punch is kept in the local database. Without a GPS fix the exception goes to
    /// the caller and nothing is sent.
    /// </summary>
    public class csRastreo
    {
        public async Task<string> EnviaUbicacion(string user_id, string bandera)
        {
            Position objPosicion = await ObtenPosicion();
            string respuesta = await App.JsonManager.API_RegistraMovimiento(user_id, Texto(objPosicion.Latitude), Texto(objPosicion.Longitude), bandera);
            await RegistraLocal(user_id, DateTime.Today, bandera, objPosicion);
            return respuesta;
        }

        /// <summary>
        /// Check-out path (flags 2 and 9): the memo goes with the punch and the check-out of the day
        /// is stored.
        /// </summary>
        public async Task<string> EnviaUbicacionMemo(string user_id, string bandera, string memo)
        {
            return await EnviaCheckOut(user_id, bandera, memo, DateTime.Today);
        }

        /// <summary>
        /// Night-shift check-out (flag 5): the local row is dated yesterday, the shift it closes.
        /// </summary>
        public async Task<string> EnviaUbicacionTurnoNoche(string user_id, string bandera, string memo)
        {
            return await EnviaCheckOut(user_id, bandera, memo, DateTime.Today.AddDays(-1));
        }

        /// <summary>
        /// Sends the position of the first stored user; with no stored user nothing is sent.
        /// </summary>
        public async Task EnviaUbicacionSegundoPlano()
        {
            List<tblUser> lstUser = await App.Database.GetUsuario();
            if (lstUser.Count >= 1)
            {
                Position objPosicion = await ObtenPosicion();
                string latitud = Texto(objPosicion.Latitude);
                string longitud = Texto(objPosicion.Longitude);
                await App.JsonManager.API_RegistraMovimientoSegundoPlano(lstUser[0].user_id, latitud, longitud);
                await App.Database.RegistraSegundoPlano(lstUser[0].user_id, lstUser[0].nombre + " " + lstUser[0].lastname, Fecha(DateTime.Today), Hora(), latitud, longitud);
            }
        }

        private async Task<string> EnviaCheckOut(string user_id, string bandera, string memo, DateTime fecha)
        {
            Position objPosicion = await ObtenPosicion();
            string respuesta = await App.JsonManager.API_RegistraMovimientoMemo(user_id, Texto(objPosicion.Latitude), Texto(objPosicion.Longitude), bandera, memo);
            await RegistraLocal(user_id, fecha, bandera, objPosicion);
            await App.Database.RegistraCheckOut(user_id);
            return respuesta;
        }

        private Task<Position> ObtenPosicion()
        {
            return CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
        }

        private Task<List<tblMovimiento>> RegistraLocal(string user_id, DateTime fecha, string bandera, Position objPosicion)
        {
            return App.Database.RegistraMovimiento(user_id, Fecha(fecha), Hora(), bandera, Texto(objPosicion.Altitude), Texto(objPosicion.Latitude));
        }

        // The local queries compare dates as "dd/MM/yyyy" text, whatever the phone's culture.
        private static string Fecha(DateTime fecha) => fecha.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        private static string Hora() => DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);

        private static string Texto(double valor) => valor.ToString(CultureInfo.InvariantCulture);
    }
}
