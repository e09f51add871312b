/*
 * Plain Newtonsoft.Json models that map the JSON keys of several responses to C# properties; a
 * deserializer fills them and callers read the values. Each data property is a string tagged with
 * a JsonProperty attribute naming its key, so any date, time or numeric value arrives as text and
 * callers must parse it themselves.
 */
using Newtonsoft.Json;

namespace torreTo.Droid.Models
{
    /// <summary>
    /// Has no properties, so it cannot carry data from a response.
    /// </summary>
    public class JsonModel
    {
        public JsonModel()
        {
        }
    }

    /// <summary>
    /// Each attribute gives the same key as its property name, so the JSON key stays fixed even if
    /// a property is renamed.
    /// </summary>
    public class JsonModelResponse_Login
    {

        [JsonProperty(PropertyName = "user_id")]
        public string user_id { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string nombre { get; set; }

        [JsonProperty(PropertyName = "lastname")]
        public string lastname { get; set; }

        [JsonProperty(PropertyName = "direccion")]
        public string direccion { get; set; }

        [JsonProperty(PropertyName = "empresa")]
        public string empresa { get; set; }

        [JsonProperty(PropertyName = "rol")]
        public string rol { get; set; }

        [JsonProperty(PropertyName = "foto")]
        public string foto { get; set; }
    }


    /// <summary>
    /// Dates, times and memo text are all kept as strings, so no date or time parsing happens while
    /// deserializing.
    /// </summary>
    public class JsonModelResponse_Horas
    {
        [JsonProperty(PropertyName = "fecha")]
        public string fecha { get; set; }

        [JsonProperty(PropertyName = "hora")]
        public string hora { get; set; }

        [JsonProperty(PropertyName = "horaSalida")]
        public string horaSalida { get; set; }

        [JsonProperty(PropertyName = "memo")]
        public string memo { get; set; }

        [JsonProperty(PropertyName = "hora2TIN")]
        public string hora2TIN { get; set; }

        [JsonProperty(PropertyName = "hora2TOUT")]
        public string hora2TOUT { get; set; }

        [JsonProperty(PropertyName = "memo2T")]
        public string memo2T { get; set; }

        [JsonProperty(PropertyName = "OT")]
        public string OT { get; set; }
    }

    /// <summary>
    /// Any key in the JSON that has no matching property here is ignored when deserializing.
    /// </summary>
    public class JsonModelResponse_Empleados
    {
        [JsonProperty(PropertyName = "apellido")]
        public string apellido { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string nombre { get; set; }

        [JsonProperty(PropertyName = "hora")]
        public string hora { get; set; }

        [JsonProperty(PropertyName = "location")]
        public string location { get; set; }

    }

    /// <summary>
    /// Holds only the id and name keys, which also open the fuller record below.
    /// </summary>
    public class JsonModelResponse_EmpleadosIni
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "apellido")]
        public string apellido { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string nombre { get; set; }
    }

    /// <summary>
    /// Repeats the id and name keys of the class above and adds more per-record keys.
    /// </summary>
    public class JsonModelResponse_EmpleadosDatos
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "apellido")]
        public string apellido { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string nombre { get; set; }

        [JsonProperty(PropertyName = "activo")]
        public string activo { get; set; }

        [JsonProperty(PropertyName = "ingreso")]
        public string ingreso { get; set; }

        [JsonProperty(PropertyName = "edificio")]
        public string edificio { get; set; }

        [JsonProperty(PropertyName = "foto")]
        public string foto { get; set; }
    }

    /// <summary>
    /// Any numeric value in the two empleados keys is kept as text, like every other property.
    /// </summary>
    public class JsonModelResponse_Edificio
    {
        [JsonProperty(PropertyName = "edificio")]
        public string edificio { get; set; }

        [JsonProperty(PropertyName = "direccion")]
        public string direccion { get; set; }

        [JsonProperty(PropertyName = "empleados")]
        public string empleados { get; set; }

        [JsonProperty(PropertyName = "empleadosCheck")]
        public string empleadosCheck { get; set; }
    }
}
