/*
 * User record read from JSON. Because it extends BaseResponseEntity, one object holds both the
 * response's base fields and the user's identity and contact data.
 */
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class UserEntity : BaseResponseEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("nome")]
        public string Name { get; set; }

        [JsonProperty("azienda")]
        public string Business { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Kept as the raw string from the JSON; nothing here parses or checks it.
        /// </summary>
        [JsonProperty("livello_accesso")]
        public string AccessLevel { get; set; }
    }
}
