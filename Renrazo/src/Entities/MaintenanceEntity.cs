using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    /// <summary>
    /// A maintenance in the list: its data, with the names that the list shows.
    /// </summary>
    public class MaintenanceEntity : MaintenanceFormDataEntity
    {
        [JsonIgnore]
        public string DoneByString { get; set; }

        [JsonIgnore]
        public string CreationDate => DateString;

        [JsonIgnore]
        public DateTime? CreationDateTime =>
            DateTime.TryParse(DateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;
    }

    public class MaintenancesEntity : BaseResponseEntity
    {
        [JsonProperty("manutenzioni")]
        public List<MaintenanceEntity> Maintenances { get; set; }
    }

    public class MaintenanceFormEntity : BaseResponseEntity
    {
        [JsonProperty("maintenance")]
        public MaintenanceFormDataEntity MaintenanceData { get; set; }

        [JsonProperty("extraFields")]
        public FormExtraFieldsEntity ExtraFields { get; set; }

        /// <summary>
        /// Files to upload with a new maintenance; they travel as parts of their own.
        /// </summary>
        [JsonIgnore]
        public List<AttachmentEntity> Attachments { get; set; }
    }

    public class AttachmentsEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("nome_file")]
        public string FileName { get; set; }

        [JsonProperty("percorso")]
        public string Path { get; set; }

        [JsonProperty("esterno")]
        public bool Esterno { get; set; }

        [JsonProperty("archiviato")]
        public bool Archived { get; set; }
    }

    public class AttachmentsResponseEntity : BaseResponseEntity
    {
        [JsonProperty("allegati")]
        public List<AttachmentsEntity> Attachments { get; set; }
    }

    public class AttachmentsRequestEntity : BaseRequestEntity
    {
        [JsonProperty("idManutenzione")]
        public string IdMaintenance { get; set; }

        [JsonProperty("idApparecchiatura")]
        public string IdMachine { get; set; }
    }

    /// <summary>
    /// A file picked on the phone, to be uploaded with a new maintenance.
    /// </summary>
    public class AttachmentEntity
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public byte[] ByteArray { get; set; }
    }
}
