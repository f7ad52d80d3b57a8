/*
 * Response that adds a raw status string to BaseResponseEntity's fields; nothing here checks its
 * value.
 */
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class PrintResponseEntity : BaseResponseEntity
    {
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
