/*
 * Describes one measure of a data model as read from JSON with Newtonsoft.Json, where each
 * JsonProperty attribute binds a camelCase JSON field to its property.
 */
using System;
using Newtonsoft.Json;

namespace TorroRel.Models
{
    public class Measure
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("tableId")]
        public string TableId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("dataType")]
        public string DataType { get; set; }

        [JsonProperty("expression")]
        public string Expression { get; set; }

        [JsonProperty("formatString")]
        public string FormatString { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// Non-nullable, so a missing field leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("modifiedTime")]
        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// Stays false when the field is absent.
        /// </summary>
        [JsonProperty("isSimpleMeasure")]
        public bool IsSimpleMeasure { get; set; }

        [JsonProperty("displayFolder")]
        public string DisplayFolder { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}
