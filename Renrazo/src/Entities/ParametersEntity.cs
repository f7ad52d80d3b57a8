/*
 * Key and value parameter read from JSON, whose string Code is also exposed as the enum CODE.
 */
using Renrazo.Utilities;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class ParametersEntity
    {
        [JsonIgnore]
        public EN_PARAMETER_CODE CODE
        {
            // Reading passes Code through ToEnum with EN_PARAMETER_CODE.NULL as the fallback.
            // Writing stores the enum member's name as text in Code, the field that is serialized.
            get { return Code.ToEnum(EN_PARAMETER_CODE.NULL); }
            set { Code = value.ToString(); }
        }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
