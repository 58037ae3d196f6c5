/*
 * Describes one dataset's model as returned in JSON: its identity and modification details plus
 * the tables, relationships and roles defined in it. Each property binds to the camelCase JSON key
 * named in its attribute, and the nested types are the model classes declared alongside.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TorroRel.Models
{
    public class DataSetInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("modifiedTime")]
        public DateTime ModifiedTime { get; set; }

        [JsonProperty("version")]
        public int Version { get; set; }

        [JsonProperty("tables")]
        public List<Table> Tables { get; set; }

        [JsonProperty("relationships")]
        public List<Relationship> Relationships { get; set; }

        [JsonProperty("roles")]
        public List<Role> Roles { get; set; }

        [JsonProperty("extendedProperties")]
        public List<object> ExtendedProperties { get; set; }

        [JsonProperty("modifiedBy")]
        public string ModifiedBy { get; set; }
    }
}
