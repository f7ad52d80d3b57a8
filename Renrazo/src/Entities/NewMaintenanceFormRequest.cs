/*
 * Request that names one machine by its integer id, on top of BaseRequestEntity's fields.
 */
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class NewMaintenanceFormRequest : BaseRequestEntity
    {
        [JsonProperty("idApparecchiatura")]
        public int IdMachine { get; set; }
    }
}
