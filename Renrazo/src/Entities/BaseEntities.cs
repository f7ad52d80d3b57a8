using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class BaseRequestEntity
    {
        [JsonProperty("action")]
        public string Action { get; set; }
    }

    public class BaseResponseEntity
    {
        /// <summary>
        /// "success", or the word of the error.
        /// </summary>
        [JsonProperty("response")]
        public string Response { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }
    }

    /// <summary>
    /// The fields that a request sends: the entity as JSON under one key.
    /// </summary>
    public class FromDeviceRequest<T>
    {
        public const string Key = "dati";

        public FromDeviceRequest(T entity)
        {
            FromDevice = new Dictionary<string, string> { [Key] = JsonConvert.SerializeObject(entity) };
        }

        public Dictionary<string, string> FromDevice { get; }
    }

    /// <summary>
    /// A reply of the server: the entity under one key.
    /// </summary>
    public class ToDeviceEntity<T>
    {
        [JsonProperty("risposta")]
        public T Root { get; set; }
    }

    public class LoginEntity : BaseRequestEntity
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }

    public class LogoutEntity : BaseRequestEntity
    {
    }

    public class LogoutResponseEntity : BaseResponseEntity
    {
    }

    public class CheckTokenRequestEntity : BaseRequestEntity
    {
    }

    public class CheckTokenResponseEntity : BaseResponseEntity
    {
    }

    public class MachineRequest : BaseRequestEntity
    {
    }

    public class MaintenanceRequest : BaseRequestEntity
    {
    }

    public class ListsRequest : BaseRequestEntity
    {
    }
}
