/*
 * Response that returns HTML markup as one string beside BaseResponseEntity's fields.
 */
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class PdfResponseEntity : BaseResponseEntity
    {
        [JsonProperty("html")]
        public string HtmlString { get; set; }

    }
}
