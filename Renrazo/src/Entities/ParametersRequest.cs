/*
 * Request that comes out of its constructor already holding the session user's id as a string and
 * the GetParameter action.
 */
using System;
using Renrazo.Managers;
using Renrazo.Utilities;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class ParametersRequest : BaseRequestEntity
    {
        [JsonProperty("id_user")]
        public string Id { get; set; }

        /// <summary>
        /// Reads SessionManager.Instance.User.Id at once, so a user must be in the session before
        /// this is built.
        /// </summary>
        public ParametersRequest()
        {
            Id = SessionManager.Instance.User.Id.ToString();
            Action = RequestActions.GetParameter;
        }
    }
}
