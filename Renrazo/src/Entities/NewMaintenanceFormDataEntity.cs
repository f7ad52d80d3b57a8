/*
 * Holds the data of a new maintenance form for JSON exchange. Machine, type and user are nullable
 * integer ids, so they may be left unset. Each of them has a string companion that carries display
 * text.
 */
using System;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class NewMaintenanceFormDataEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("effettuato_da")]
        public int InsertedBy { get; set; }

        [JsonProperty("eseguito_da")]
        public string DoneBy { get; set; }

        [JsonProperty("apparecchiatura")]
        public int? Machine { get; set; }

        /// <summary>
        /// The JsonIgnore companions like this one stay on the object only and never appear in the
        /// serialized JSON.
        /// </summary>
        [JsonIgnore]
        public string MachineString { get; set; }

        [JsonProperty("tipo")]
        public int? Type { get; set; }

        [JsonIgnore]
        public string TypeString { get; set; }

        [JsonProperty("data")]
        public string DateString { get; set; }

        [JsonProperty("problematica_riscontrata")]
        public string ProblemFound { get; set; }

        [JsonProperty("descrizione_intervento")]
        public string InterventionDescription { get; set; }

        [JsonProperty("utilizzatore")]
        public int? User { get; set; }

        [JsonIgnore]
        public string UserString { get; set; }
    }
}
