/*
 * These classes are the JSON shapes of the machine-list reply and the lists reply, which
 * Newtonsoft maps from Italian keys. A machine's Type, Position and User hold ids only. The
 * JsonIgnore companions TypeString, PositionString and UserString are filled afterwards by
 * matching those ids against ListsEntity. ArchivedText turns the archived flag into a localized
 * yes or no.
 */
using System.Collections.Generic;
using Renrazo.Localization;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class MachineEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("codice")]
        public string Code { get; set; }

        [JsonProperty("nome")]
        public string Name { get; set; }

        [JsonProperty("marca")]
        public string Brand { get; set; }

        [JsonProperty("modello")]
        public string Model { get; set; }

        /// <summary>
        /// Null, or an id that matches no machine type, leaves TypeString null after matching.
        /// </summary>
        [JsonProperty("tipo")]
        public int? Type { get; set; }
        [JsonIgnore]
        public string TypeString { get; set; }

        [JsonProperty("sottotipo")]
        public string SubtypeString { get; set; }

        [JsonProperty("scheda_anagrafica")]
        public string RegistryTypeString { get; set; }

        [JsonProperty("scheda_manutenzione")]
        public string MaintenanceCardString { get; set; }

        [JsonProperty("ubicazione")]
        public int? Position { get; set; }
        [JsonIgnore]
        public string PositionString { get; set; }

        [JsonProperty("utilizzatore")]
        public int? User { get; set; }
        [JsonIgnore]
        public string UserString { get; set; }

        /// <summary>
        /// This is an int despite its name. ArchivedText shows MachineEntityNo only for 0; any
        /// other value, such as 1, shows MachineEntityYes.
        /// </summary>
        [JsonProperty("archiviato")]
        public int ArchivedString { get; set; }
        [JsonIgnore]
        public string ArchivedText => ArchivedString == 0 ? AppResources.MachineEntityNo : AppResources.MachineEntityYes;
    }

    public class MachinesEntity : BaseResponseEntity
    {
        /// <summary>
        /// Each entry's Type, Position and User ids are resolved against a ListsEntity to give the
        /// display strings.
        /// </summary>
        [JsonProperty("apparecchiature")]
        public List<MachineEntity> Machines { get; set; }

        /// <summary>
        /// The registry fields of all machines; IdMachine tells whose each is.
        /// </summary>
        [JsonProperty("extra")]
        public List<RegistryFieldsEntity> Extras { get; set; }
    }

    public class MachineType
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("tipo")]
        public string MachineryType { get; set; }
    }

    public class Location
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("ubicazione")]
        public string Position { get; set; }
    }

    public class Worker
    {
        /// <summary>
        /// This id is matched against a machine's User and a maintenance's User and InsertedBy; the
        /// User field below is the name shown.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("utente")]
        public string User { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }
    }

    /// <summary>
    /// These are id-to-name tables: MachineTypes supply TypeString, Locations supply PositionString
    /// and Workers supply the user names.
    /// </summary>
    public class ListsEntity : BaseResponseEntity
    {
        [JsonProperty("tipi")]
        public List<MachineType> MachineTypes { get; set; }

        [JsonProperty("ubicazioni")]
        public List<Location> Locations { get; set; }

        [JsonProperty("operatori")]
        public List<Worker> Workers { get; set; }
    }
}
