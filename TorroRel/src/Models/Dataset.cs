/*
 * Summary record for one entry of a dataset list: ids, name and last-modification details, each
 * bound to its attributed JSON key, without the model content that DataSetInfo carries.
 */
using System;
using Newtonsoft.Json;

namespace TorroRel.Models
{
    public class Dataset
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("workspaceId")]
        public string WorkspaceId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("modifiedTime")]
        public DateTime ModifiedTime { get; set; }

        [JsonProperty("modifiedBy")]
        public string ModifiedBy { get; set; }
    }
}
