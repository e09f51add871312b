/*
 * Talks to the app's web endpoints through one HttpClient per instance, which carries a Basic
 * Authorization header built from Constants. The lookup methods POST to Api_Host plus a relative
 * path, with escaped query parameters. They deserialize a JSON array into model lists and return
 * an empty list when the status is not a success. The movement methods instead GET and hand back
 * the raw response text. Network and parse errors pass through to the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using torreTo.Droid.Models;

namespace torreTo.Droid.JSON
{
    public class JSONManager
    {
        /// <summary>
        /// Public and shared by every call on this instance, so headers or limits changed on it
        /// affect all later requests.
        /// </summary>
        public HttpClient client;

        public JSONManager()
        {
            var authData = string.Format("{0}:{1}", Constants.Username, Constants.Password);
            var authHeaderValue = Convert.ToBase64String(
                System.Text.Encoding.UTF8.GetBytes(authData)
            );
            client = new HttpClient();
            // Responses larger than 256000 bytes make the read fail with an exception instead of
            // being returned.
            client.MaxResponseContentBufferSize = 256000;
            client.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", authHeaderValue);
        }

        /// <summary>
        /// POSTs to the login path with user_name in the query string and user_password as a form
        /// field. On a non-success status the empty list created first is returned, so an empty
        /// result can mean either a refused login or a server error.
        /// </summary>
        public async Task<List<JsonModelResponse_Login>> API_Login(string user_name, string user_password)
        {
            var ItemsJson = new List<JsonModelResponse_Login>();
            try
            {
                string endpoint;
                // EscapeDataString turns reserved characters and braces into percent codes, so the
                // string.Format below, which has no placeholders, leaves the address unchanged.
                endpoint = "user_name=" + Uri.EscapeDataString(user_name ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_Login + endpoint, string.Empty));
                // The password goes in the request body, never in the address that logs record.
                var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "user_password", user_password ?? "" } });
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_Login>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }

        /// <summary>
        /// Same shape as API_Login but aimed at the password-change path; the server's reply is
        /// read with the login model.
        /// </summary>
        public async Task<List<JsonModelResponse_Login>> API_Password(string user_name, string user_password)
        {
            var ItemsJson = new List<JsonModelResponse_Login>();
            try
            {
                string endpoint;
                endpoint = "user_name=" + Uri.EscapeDataString(user_name ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_ActualizaPss + endpoint, string.Empty));
                var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "user_password", user_password ?? "" } });
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_Login>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }


        /// <summary>
        /// user_id travels only in the query string; the string body sent with the POST carries no
        /// parameters.
        /// </summary>
        public async Task<List<JsonModelResponse_Horas>> API_Horas(string user_id)
        {
            var ItemsJson = new List<JsonModelResponse_Horas>();
            try
            {
                string endpoint;
                endpoint = "user_id=" + Uri.EscapeDataString(user_id ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_Horas + endpoint, string.Empty));
                var content = new StringContent("application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_Horas>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }

        public async Task<List<JsonModelResponse_Edificio>> API_Edificio(string empresa)
        {
            var ItemsJson = new List<JsonModelResponse_Edificio>();
            try
            {
                string endpoint;
                endpoint = "empresa=" + Uri.EscapeDataString(empresa ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_Edificio + endpoint, string.Empty));
                var content = new StringContent("application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_Edificio>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }

        /// <summary>
        /// Both values are escaped separately and joined with "&amp;", so an "&amp;" inside a name
        /// cannot split into another parameter.
        /// </summary>
        public async Task<List<JsonModelResponse_Empleados>> API_Empleados(string empresa, string edificio)
        {
            var ItemsJson = new List<JsonModelResponse_Empleados>();
            try
            {
                string endpoint;
                endpoint = "empresa=" + Uri.EscapeDataString(empresa ?? "") + "&edificio=" + Uri.EscapeDataString(edificio ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_Empleados + endpoint, string.Empty));
                var content = new StringContent("application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_Empleados>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }

        public async Task<List<JsonModelResponse_EmpleadosIni>> API_EmpleadosIni(string empresa)
        {
            var ItemsJson = new List<JsonModelResponse_EmpleadosIni>();
            try
            {
                string endpoint;
                endpoint = "empresa=" + Uri.EscapeDataString(empresa ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_EmpleadosIni + endpoint, string.Empty));
                var content = new StringContent("application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_EmpleadosIni>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }

        /// <summary>
        /// Calls the same path that Constants.API_Foto holds, passing the employee value as the
        /// single query parameter.
        /// </summary>
        public async Task<List<JsonModelResponse_EmpleadosDatos>> API_EmpleadosDatos(string empleado)
        {
            var ItemsJson = new List<JsonModelResponse_EmpleadosDatos>();
            try
            {
                string endpoint;
                endpoint = "empleado=" + Uri.EscapeDataString(empleado ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_EmpleadosDatos + endpoint, string.Empty));
                var content = new StringContent("application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_EmpleadosDatos>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }

        /// <summary>
        /// Records a movement with a GET and returns the server's text as it is. Unlike the POST
        /// methods, a non-success status throws from GetStringAsync here instead of producing an
        /// empty result.
        /// </summary>
        public async Task<string> API_RegistraMovimiento(string user_name, string latitud, string longitud, string mov)
        {
            try
            {
                string endpoint;
                endpoint = "user_name=" + Uri.EscapeDataString(user_name ?? "") + "&latitud=" + Uri.EscapeDataString(latitud ?? "") + "&longitud=" + Uri.EscapeDataString(longitud ?? "") + "&mov=" + Uri.EscapeDataString(mov ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_RegistraEvento + endpoint, string.Empty));

                return await client.GetStringAsync(uri);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same call as API_RegistraMovimiento on the same path, with memo added as a fifth escaped
        /// parameter.
        /// </summary>
        public async Task<string> API_RegistraMovimientoMemo(string user_name, string latitud, string longitud, string mov, string memo)
        {
            try
            {
                string endpoint;
                endpoint = "user_name=" + Uri.EscapeDataString(user_name ?? "") + "&latitud=" + Uri.EscapeDataString(latitud ?? "") + "&longitud=" + Uri.EscapeDataString(longitud ?? "") + "&mov=" + Uri.EscapeDataString(mov ?? "") + "&memo=" + Uri.EscapeDataString(memo ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_RegistraEvento + endpoint, string.Empty));

                return await client.GetStringAsync(uri);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the background registration path and sends no mov value, only the user and the two
        /// coordinates.
        /// </summary>
        public async Task<string> API_RegistraMovimientoSegundoPlano(string user_name, string latitud, string longitud)
        {
            try
            {
                string endpoint;
                endpoint = "user_name=" + Uri.EscapeDataString(user_name ?? "") + "&latitud=" + Uri.EscapeDataString(latitud ?? "") + "&longitud=" + Uri.EscapeDataString(longitud ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_RegistraEventoSegundoPlano + endpoint, string.Empty));

                return await client.GetStringAsync(uri);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Looks up the employer summary for a user name; a non-success status returns the empty
        /// list, and callers must treat that as no data.
        /// </summary>
        public async Task<List<JsonModelResponse_Empleador>> API_Empleador(string user_name)
        {
            var ItemsJson = new List<JsonModelResponse_Empleador>();
            try
            {
                string endpoint;
                endpoint = "user_name=" + Uri.EscapeDataString(user_name ?? "");
                var uri = new Uri(string.Format(Constants.Api_Host + Constants.API_EmpleadorIni + endpoint, string.Empty));
                var content = new StringContent("application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var content2 = await response.Content.ReadAsStringAsync();
                    ItemsJson = JsonConvert.DeserializeObject<List<JsonModelResponse_Empleador>>(content2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ItemsJson;
        }
    }
}
