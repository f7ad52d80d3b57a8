/*
 * Defines the JSON shapes exchanged with the server for maintenance forms, using Newtonsoft.Json
 * attributes to map Italian wire keys onto English property names. MaintenanceFormDataEntity holds
 * the main record, and FormExtraFieldsEntity carries per-field values plus lists of repeatable
 * sections. Each section type derives from MaintenanceFormBaseEntity. Integer flags from the wire
 * are exposed as bool and as localized Yes/No text through JsonIgnore properties, where any
 * nonzero value counts as true. Request types bundle the record and its extra fields, and
 * CreateMaintenanceResponse returns the id of the record.
 */
using Renrazo.Localization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Renrazo.Entities
{
    /// <summary>
    /// Main maintenance record. The nullable ints accept a JSON null or a missing key, while the
    /// non-nullable ints fall back to 0 when the key is absent.
    /// </summary>
    public class MaintenanceFormDataEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Non-nullable, so a JSON null here makes Newtonsoft throw on deserialization instead of
        /// storing 0.
        /// </summary>
        [JsonProperty("effettuato_da")]
        public int InsertedBy { get; set; }

        [JsonProperty("eseguito_da")]
        public string DoneBy { get; set; }

        /// <summary>
        /// Machine, Type and User each pair a nullable id with a JsonIgnore string. The string
        /// never comes from or goes to JSON, so it stays null unless other code assigns it.
        /// </summary>
        [JsonProperty("apparecchiatura")]
        public int? Machine { get; set; }
        [JsonIgnore]
        public string MachineString { get; set; }

        [JsonProperty("tipo")]
        public int? Type { get; set; }
        [JsonIgnore]
        public string TypeString { get; set; }
    
        /// <summary>
        /// The date is kept as the raw wire string and isn't parsed here, so its format is whatever
        /// the server sends.
        /// </summary>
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
       
        /// <summary>
        /// Despite its name this is an int flag. Signed and SignedText derive from it, so a value
        /// of 2 gives Signed true and the Yes text.
        /// </summary>
        [JsonProperty("vidimato")]
        public int SignedString { get; set; }
        [JsonIgnore]
        public bool Signed => SignedString != 0;
        [JsonIgnore]
        public string SignedText
        {
            get
            {
                // Compares the raw int against 0, which gives the same result as testing !Signed.
                // It uses the MachineEntity resource keys, while the section entities use the
                // ListsEntity keys.
                if (SignedString == 0)
                    return AppResources.MachineEntityNo;
                return AppResources.MachineEntityYes;
            }
        }

        [JsonProperty("archiviato")]
        public int ArchivedString { get; set; }

        [JsonIgnore]
        public bool Archived => ArchivedString != 0;
        [JsonIgnore]
        public string ArchivedText
        {
            get
            {
                if (ArchivedString == 0)
                    return AppResources.MachineEntityNo;
                return AppResources.MachineEntityYes;
            }
        }
    }

    /// <summary>
    /// Groups the extra data sent with a record. If the "singoli" or "multipli" key is missing, the
    /// matching property stays null, so callers must check before iterating.
    /// </summary>
    public class FormExtraFieldsEntity
    {
        [JsonProperty("singoli")]
        public List<SingleFormFieldEntity> Single { get; set; }

        [JsonProperty("multipli")]
        public MultipleFormFieldEntity Multiple { get; set; }
    }

    /// <summary>
    /// One stored value for a form field. The value sits in one of four string slots, and numbers
    /// stay as strings too, so no numeric parsing happens at deserialization.
    /// </summary>
    public class SingleFormFieldEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("apparecchiatura")]
        public int? IdMachine { get; set; }

        [JsonProperty("manutenzione")]
        public int IdMaintenance { get; set; }

        [JsonProperty("campo")]
        public int IdField { get; set; }

        [JsonProperty("valore_testo")]
        public string TextValue { get; set; }

        [JsonProperty("valore_numerico")]
        public string NumberValue { get; set; }

        [JsonProperty("valore_data")]
        public string DateValue { get; set; }

        [JsonProperty("valore_longtext")]
        public string LongTextValue { get; set; }

        /// <summary>
        /// CreationDate is required as an int, while ModifiedDate is nullable so that a record
        /// never modified can carry null.
        /// </summary>
        [JsonProperty("data_creazione")]
        public int CreationDate { get; set; }

        [JsonProperty("data_modifica")]
        public int? ModifiedDate { get; set; }

        [JsonProperty("campo0")]
        public RegistryFieldDataType Data { get; set; }
    }

    /// <summary>
    /// Each PascalCase key maps to a list of one section type. A key absent from the JSON leaves
    /// its list null rather than empty.
    /// </summary>
    public class MultipleFormFieldEntity
    {
        [JsonProperty("ManutenzioneStandard")]
        public List<StandardMaintenanceFormEntity> Standard { get; set; }

        [JsonProperty("MaterialeManutenzione")]
        public List<MaintenanceMaterialsFormEntity> Materials { get; set; }

        [JsonProperty("ContatoreManutenzione")]
        public List<CounterMaintenanceFormEntity> Counters { get; set; }

        [JsonProperty("ProgrammazioneIntervento")]
        public List<ProgramMaintenanceFormEntity> Programs { get; set; }

        [JsonProperty("ChiamataManutenzione")]
        public List<CallMaintenanceFormEntity> Calls { get; set; }

        [JsonProperty("Vidimazione")]
        public List<SignedMaintenanceFormEntity> Signings { get; set; }

        [JsonProperty("Contabilizzazione")]
        public List<AccountingMaintenanceFormEntity> Accountings { get; set; }
    }

    /// <summary>
    /// Common base for every repeatable section.
    /// </summary>
    public class MaintenanceFormBaseEntity
    {
        [JsonProperty("manutenzione_base")]
        public int? BaseMaintenance { get; set; }

        /// <summary>
        /// IsToDelete exists only in memory. It is never written to JSON, so serializing these
        /// objects doesn't send it to the server.
        /// </summary>
        [JsonIgnore]
        public bool IsToDelete { get; set; }
    }

    public class StandardMaintenanceFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("tipo")]
        public int? Type { get; set; }

        [JsonProperty("stato_generale_macchinario")]
        public string MachineGeneralState { get; set; }
    }

    public class MaintenanceMaterialsFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("descrizione")]
        public string Description { get; set; }

        [JsonProperty("quantita")]
        public string Quantity { get; set; }

        /// <summary>
        /// Raw int flag behind RenrazoProvided and RenrazoProvidedText. Any nonzero value reads as
        /// provided.
        /// </summary>
        [JsonProperty("fornito_renrazo")]
        public int RenrazoProvidedString { get; set; }
        [JsonIgnore]
        public bool RenrazoProvided => RenrazoProvidedString != 0;

        [JsonProperty("costo")]
        public string Cost { get; set; }

        [JsonProperty("note")]
        public string Notes { get; set; }

        [JsonIgnore]
        public string RenrazoProvidedText
        {
            get
            {
                // Relies on the bool derived from the int flag, so 0 gives the No text and any
                // other value gives Yes.
                if (!RenrazoProvided)
                    return AppResources.ListsEntityNo;
                return AppResources.ListsEntityYes;
            }
        }

    }

    public class CounterMaintenanceFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("contatore")]
        public string Counter { get; set; }

        [JsonProperty("unita_misura")]
        public string MeasurementUnit { get; set; }

        [JsonProperty("valore")]
        public string Value { get; set; }

    }

    /// <summary>
    /// Scheduled intervention section. Expiry and Recurring stay as raw strings, and Fixed is
    /// derived from the int FixedString.
    /// </summary>
    public class ProgramMaintenanceFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("apparecchiatura")]
        public int? Machine { get; set; }

        [JsonProperty("problematica_riscontrata")]
        public string Problem { get; set; }

        [JsonProperty("intervento_da_effettuare")]
        public string Intervention { get; set; }

        [JsonProperty("scadenza")]
        public string Expiry { get; set; }

        [JsonProperty("ricorrenza")]
        public string Recurring { get; set; }

        [JsonProperty("fissa")]
        public int FixedString { get; set; }
        [JsonIgnore]
        public bool Fixed => FixedString != 0;

        [JsonProperty("data_creazione")]
        public int CreationDate { get; set; }

        [JsonProperty("data_modifica")]
        public int? ModifiedDate { get; set; }

        [JsonIgnore]
        public string FixedText
        {
            get
            {
                // Same nonzero rule as the other flags: FixedString 0 gives the No text and
                // anything else gives Yes.
                if (!Fixed)
                    return AppResources.ListsEntityNo;
                return AppResources.ListsEntityYes;
            }
        }

    }

    public class CallMaintenanceFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("diritto_fisso_chiamata")]
        public string FixedCallPrice { get; set; }

        [JsonProperty("percorrenza")]
        public string Mileage { get; set; }
    }

    /// <summary>
    /// Signing section. RejectedString follows the same 0/nonzero flag pattern, and DoneById is
    /// nullable, so a signing can carry no executor.
    /// </summary>
    public class SignedMaintenanceFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("rifiutato")]
        public int RejectedString { get; set; }
        [JsonIgnore]
        public bool Rejected => RejectedString != 0;

        [JsonProperty("eseguita_da")]
        public int? DoneById { get; set; }

        [JsonProperty("data")]
        public string DateString { get; set; }

        [JsonProperty("note")]
        public string Notes { get; set; }

        [JsonProperty("data_creazione")]
        public int CreationDate { get; set; }

        [JsonProperty("data_modifica")]
        public int? ModifiedDate { get; set; }

        [JsonIgnore]
        public string RejectedText
        {
            get
            {
                // Reads Rejected, so only a RejectedString of 0 gives the No text.
                if (!Rejected)
                    return AppResources.ListsEntityNo;
                return AppResources.ListsEntityYes;
            }
        }

    }

    /// <summary>
    /// Accounting section. It has the same fields as the signing section minus the rejection flag.
    /// </summary>
    public class AccountingMaintenanceFormEntity : MaintenanceFormBaseEntity
    {
        [JsonProperty("eseguita_da")]
        public int? DoneById { get; set; }

        [JsonProperty("data")]
        public string DateString { get; set; }

        [JsonProperty("note")]
        public string Notes { get; set; }

        [JsonProperty("data_creazione")]
        public int CreationDate { get; set; }

        [JsonProperty("data_modifica")]
        public int? ModifiedDate { get; set; }
    }

    /// <summary>
    /// Identifies a single maintenance record by its id under the "idManutenzione" key.
    /// </summary>
    public class MaintenanceFormRequest : BaseRequestEntity
    {
        [JsonProperty("idManutenzione")]
        public int IdMaintenance { get; set; }
    }

    /// <summary>
    /// On serialization, the raw int flags and ids go out, while the JsonIgnore display strings,
    /// computed bools and IsToDelete are left out.
    /// </summary>
    public class CreateMaintenanceRequest : BaseRequestEntity
    {
        [JsonProperty("maintenance")]
        public MaintenanceFormDataEntity MaintenanceData { get; set; }

        [JsonProperty("extraFields")]
        public FormExtraFieldsEntity ExtraFields { get; set; }
    }

    /// <summary>
    /// Nullable, so a response without an id yields null rather than 0.
    /// </summary>
    public class CreateMaintenanceResponse : BaseResponseEntity
    {
        [JsonProperty("idManutenzione")]
        public int? IdManutenzione { get; set; }
    }

    /// <summary>
    /// Response shape that pairs a record with its extra fields under the same "maintenance" and
    /// "extraFields" keys as CreateMaintenanceRequest, but with its own New-prefixed types.
    /// </summary>
    public class NewMaintenanceFormEntity : BaseResponseEntity
    {
        [JsonProperty("maintenance")]
        public NewMaintenanceFormDataEntity MaintenanceData { get; set; }

        [JsonProperty("extraFields")]
        public NewFormExtraFieldsEntity ExtraFields { get; set; }
    }
}
