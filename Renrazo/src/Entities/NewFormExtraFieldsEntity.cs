/*
 * Extra form fields from JSON: full field definitions go in Single and plain strings in Multiple.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class NewFormExtraFieldsEntity
    {
        [JsonProperty("singoli")]
        public List<RegistryFieldDataType> Single { get; set; }

        [JsonProperty("multipli")]
        public List<string> Multiple { get; set; }
    }
}
