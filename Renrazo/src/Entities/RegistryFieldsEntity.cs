/*
 * Models registry field data read from JSON in three linked types: a stored value row, the field
 * it belongs to, and that field's description. RegistryFieldsEntity keeps its value split across
 * text, numeric, date and long-text slots. It reaches the field's type code through
 * Data.DataDescription. DisplayName and DisplayValue read through that chain to build display
 * text. RegistryFieldDataDescription also holds local value slots and turns its integer archive
 * flag into localized yes or no text.
 */
using System;
using Renrazo.Localization;
using Newtonsoft.Json;

namespace Renrazo.Entities
{
    public class RegistryFieldsEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("apparecchiatura")]
        public int? IdMachine { get; set; }

        [JsonProperty("manutenzione")]
        public int IdMaintenance { get; set; }

        [JsonProperty("valore_testo")]
        public string TextValue { get; set; }

        [JsonProperty("valore_numerico")]
        public string NumValue { get; set; }

        [JsonProperty("valore_data")]
        public string DateValue { get; set; }

        [JsonProperty("valore_longtext")]
        public string LongTextValue { get; set; }

        [JsonProperty("data_creazione")]
        public int CreationDate { get; set; }

        [JsonProperty("data_modifica")]
        public string ModifiedDate { get; set; }

        [JsonProperty("campo0")]
        public RegistryFieldDataType Data { get; set; }

        /// <summary>
        /// Needs both Data and Data.DataDescription to be non-null; if either is null, this getter
        /// throws NullReferenceException.
        /// </summary>
        [JsonIgnore]
        public string DisplayName
        {
            get { return Data.DataDescription.Name; }
        }

        /// <summary>
        /// Chooses one of the four value slots by the type code and formats it. It follows the same
        /// Data chain as DisplayName, so the same non-null rule applies. double.TryParse and
        /// ToString use the current culture, so the decimal separator they accept and print follows
        /// the device settings.
        /// </summary>
        [JsonIgnore]
        public string DisplayValue
        {
            get
            {
                switch (Data.DataDescription.FieldType)
                {
                    case "t":
                        // For this code the result is TextValue if it is non-empty, otherwise
                        // LongTextValue, which may itself be null.
                        if (string.IsNullOrEmpty(TextValue))
                            return LongTextValue;
                        else
                            return TextValue;
                    case "c":
                        {
                            double num;
                            // The number is cut toward zero, not rounded. Under a dot-decimal
                            // culture "12.7" gives "12" and "-3.9" gives "-3". A null or
                            // unparseable NumValue gives an empty string, not null.
                            if (double.TryParse(NumValue, out num))
                                return Math.Truncate(num).ToString();
                            else
                                return string.Empty;
                        }
                    case "ni":
                        {
                            double num;
                            // Truncates exactly like the "c" case above.
                            if (double.TryParse(NumValue, out num))
                                return Math.Truncate(num).ToString();
                            else
                                return string.Empty;
                        }
                    case "ssi":
                        {
                            // Uses the same fallback from TextValue to LongTextValue as the "t"
                            // case.
                            if (string.IsNullOrEmpty(TextValue))
                                return LongTextValue;
                            else
                                return TextValue;
                        }
                    case "dat":
                        // Returns the stored string as it is; no date parsing or formatting is
                        // done.
                        return DateValue;
                    case "nv":
                        {
                            double num;
                            // Rounds to two decimals instead of truncating. Under a dot-decimal
                            // culture "3.14159" gives "3.14" and "2.5" stays "2.5". Unparseable
                            // input gives an empty string.
                            if (double.TryParse(NumValue, out num))
                                return Math.Round(num, 2).ToString();
                            else
                                return string.Empty;
                        }
                    case "a":
                        if (string.IsNullOrEmpty(TextValue))
                            return LongTextValue;
                        else
                            return TextValue;

                    default:
                        {
                            // Any other type code, null included, lands here. It returns the first
                            // non-empty slot in the order text, numeric, date. Failing those, it
                            // returns LongTextValue as stored, possibly null.
                            if (!string.IsNullOrEmpty(TextValue))
                                return TextValue;
                            if (!string.IsNullOrEmpty(NumValue))
                                return NumValue;
                            if (!string.IsNullOrEmpty(DateValue))
                                return DateValue;

                            return LongTextValue;
                        }
                }
            }
        }
    }

    /// <summary>
    /// One field attached to a registry type, with its sort position and the DataDescription that
    /// DisplayName and DisplayValue depend on.
    /// </summary>
    public class RegistryFieldDataType
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("tipo_anagrafica")]
        public int IdRegistryType { get; set; }

        [JsonProperty("ordinamento")]
        public int Order { get; set; }

        [JsonProperty("titolo")]
        public string Title { get; set; }

        [JsonProperty("campo0")]
        public RegistryFieldDataDescription DataDescription { get; set; }
    }

    /// <summary>
    /// A field's definition; DisplayValue switches on its FieldType string and DisplayName reads
    /// its Name.
    /// </summary>
    public class RegistryFieldDataDescription
    {
        //CAMPI DEL DB
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("nome")]
        public string Name { get; set; }

        [JsonProperty("descrizione")]
        public string Description { get; set; }

        [JsonProperty("tipo_campo")]
        public string FieldType { get; set; }

        [JsonProperty("richiesto")]
        public string Required { get; set; }

        [JsonProperty("lunghezza_massima")]
        public int? MaxLength { get; set; }

        [JsonProperty("grandezza")]
        public int Size { get; set; }

        [JsonProperty("scelte")]
        public string Choices { get; set; }

        [JsonProperty("valido_per")]
        public int? ValidFor { get; set; }

        [JsonProperty("autocomplete_valori")]
        public string AutocompleteValues { get; set; }

        [JsonProperty("archiviato")]
        public int ArchivedString { get; set; }

        [JsonProperty("data_creazione")]
        public int CreationDate { get; set; }

        [JsonProperty("data_modifica")]
        public int? ModifiedDate { get; set; }

        //CAMPI AGGIUNTIVI
        [JsonProperty("local_valore_testo")]
        public string TextValue { get; set; }

        /// <summary>
        /// Any non-zero ArchivedString counts as archived: 1, 2 and -1 all give true, and only 0
        /// gives false.
        /// </summary>
        [JsonIgnore]
        public bool Archived
        {
            get
            {
                return (ArchivedString != 0);
            }
        }

        [JsonProperty("local_valore_numerico")]
        public string NumberValue { get; set; }

        [JsonProperty("local_valore_data")]
        public string DateValue { get; set; }

        [JsonProperty("local_valore_longtext")]
        public string LongTextValue { get; set; }

        [JsonIgnore]
        public string ArchivedText
        {
            get
            {
                // 0 in ArchivedString yields AppResources.ListsEntityNo; any other value yields
                // ListsEntityYes.
                return !Archived 
                       ? AppResources.ListsEntityNo 
                       : AppResources.ListsEntityYes;
            }
        }
    }
}
