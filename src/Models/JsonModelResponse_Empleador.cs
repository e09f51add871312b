/*
 * Maps one employer summary object from the JSON array that JSONManager.API_Empleador reads. Each
 * JsonProperty names the key it is filled from.
 */
using Newtonsoft.Json;

namespace torreTo.Droid.Models
{
    public class JsonModelResponse_Empleador
    {
        [JsonProperty(PropertyName = "user_id")]
        public string user_id { get; set; }

        [JsonProperty(PropertyName = "nombre")]
        public string nombre { get; set; }

        [JsonProperty(PropertyName = "lastname")]
        public string lastname { get; set; }

        /// <summary>
        /// Counts, balance and dueDate all arrive as strings, so callers must parse them and handle
        /// missing or malformed values.
        /// </summary>
        [JsonProperty(PropertyName = "numEdificios")]
        public string numEdificios { get; set; }

        [JsonProperty(PropertyName = "empresa")]
        public string empresa { get; set; }

        [JsonProperty(PropertyName = "numEmpleados")]
        public string numEmpleados { get; set; }

        [JsonProperty(PropertyName = "balance")]
        public string balance { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public string dueDate { get; set; }
    }
}
