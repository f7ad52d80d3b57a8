/*
 * Request that carries a maintenance id as a string, on top of BaseRequestEntity's fields.
 */
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class PdfRequestEntity : BaseRequestEntity
    {
        [JsonProperty("idManutenzione")]
        public string IdMaintenance { get; set; }
    }
}
