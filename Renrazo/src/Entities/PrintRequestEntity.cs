/*
 * Request that names one maintenance by a string id, on top of BaseRequestEntity's fields.
 */
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class PrintRequestEntity : BaseRequestEntity
    {
        [JsonProperty("idManutenzione")]
        public string IdMaintenance { get; set; }
    }
}
