/*
 * Response whose parameter list deserializes into ParametersEntity items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class ParametersResponse : BaseResponseEntity
    {
        [JsonProperty("parameter")]
        public List<ParametersEntity> Parameters { get; set; }
    }
}
