/*
 * Holds the shared settings that the connectivity checks and the HTTP client read: timer values,
 * the host and IP used for reachability, the base address and relative endpoint paths, and the
 * credentials sent as Basic authentication. JSONManager builds each request by joining Api_Host
 * with one of the relative API_ paths, which is why those paths have no leading slash and end in
 * "?". The entries that already hold a full address are used as they stand.
 */
namespace torreTo.Droid.JSON
{
    public static class Constants
    {
        /// <summary>
        /// 900000 ms is 15 × 60 × 1000.
        /// </summary>
        public static int milisegundosSegundoPlano = 900000; // cada 15 minutos
        public static int minutosSegundoPlano = 1; // osea 1 minuto

        // URL 
        public static string Host = "https://www.clockapp.example/";

        // IP
        public static string IP = "203.0.113.10";
        /// <summary>
        /// Kept as text and parsed by ValidaHost, so it must hold digits only.
        /// </summary>
        public static string IP_Port = "80";

        // URL
        public static string HostCheckHoras = "https://www.clockapp.example/";
        public static string HostCheckHorasAdmin = "https://www.clockapp.example/torreTo";
        public static string HostCompany = "https://www.clockapp.example/torreTo";

        public static string Api_Host = "https://www.clockapp.example/";

        /// <summary>
        /// Relative path; Api_Host ends in "/" and this does not start with one, so joining them
        /// gives a single separator. The trailing "?" lets the query follow directly.
        /// </summary>
        public static string API_Login = "torreTo/bd_userA.php?";
        public static string API_Horas = "torreTo/informsCPV3JSON.php?";
        public static string API_LoginWeb = "https://www.clockapp.example/torreTo/loginTB.php";
        public static string API_Empleados = "torreTo/informsCPV3JSONEmpleados.php?";
        public static string API_EmpleadosIni = "torreTo/informsJSONEmpleadosIni.php?";
        public static string API_EmpleadosDatos = "torreTo/informsJSONEmpleadosDatos.php?";
        public static string API_Foto = "torreTo/informsJSONEmpleadosDatos.php?";
        public static string API_Edificio = "torreTo/informsCPV3JSONEdificios.php?";
        public static string API_EmpleadorIni = "torreTo/informsCPV3JSONEmpleador.php?";

        public static string API_FotoPerfil = "https://www.clockapp.example/torreTo/photos/";
        public static string API_RegistraFoto = "https://www.clockapp.example/torreTo/registraperfilUserXX.php?";

        public static string API_RegistraEvento = "torreTo/insertregA.php?";
        public static string API_ActualizaPss = "torreTo/actualizapss.php?";
        public static string API_RegistraEventoSegundoPlano = "torreTo/insertregC.php?";

        public static string RestUrl = "https://developer.xamarin.com:8081/api/todoitems/{0}";

        /// <summary>
        /// Joined with Password as "user:password", UTF-8 encoded and Base64 encoded into the Basic
        /// Authorization header sent on every JSONManager request.
        /// </summary>
        public static string Username = "Xamarin";
        public static string Password = "<password>";
    }
}
